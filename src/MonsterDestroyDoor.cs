/*
 * Despawns monsters that enter this 2D trigger into the pool named by their m_strBehaviourName and
 * tells bornDoor by SendMessage with arrviedMsg, which by default reaches
 * MonsterBornDoor.onArrived and lowers its live count.
 */
using UnityEngine;

public class MonsterDestroyDoor : MonoBehaviour {
	public Transform bornDoor;
	public string arrviedMsg = "onArrived";
	private PathologicalGames.SpawnPool		m_pool;

	void OnTriggerEnter2D(Collider2D other)
	{
		if(T_UtilityMgr.isMonsterLayer(other.gameObject.layer) == true)
		{
			MonsterNormal monster = other.gameObject.GetComponent<MonsterNormal>();
			if(monster != null)
			{
				if(PathologicalGames.PoolManager.Pools.ContainsKey(monster.m_strBehaviourName))
				{
					PathologicalGames.PoolManager.Pools[monster.m_strBehaviourName].Despawn(other.gameObject.transform);
					if(bornDoor != null)
					{
						bornDoor.SendMessage(arrviedMsg);
					}
				}
			}
			
			// A carried player child, named differently when started from the editor, is
			// unparented so it stays in the scene.
			Transform player;
			if(Singleton<T_GameMgr>.Instance.m_bStartByEditor)
			{
				player = other.gameObject.transform.FindChild("PrefabPlayer");
			}
			else
			{
				player = other.gameObject.transform.FindChild("PrefabPlayer(Clone)");
			}
			
			if(player != null)
			{
				player.SetParent(null);
			}
		}
	}
}
