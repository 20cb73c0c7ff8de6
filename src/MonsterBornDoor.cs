/*
 * Spawns pooled monsters at this door, cycling through MonsterBornGroups and keeping at most
 * existCnt alive, where 0 means no limit. The first spawn is armed by Start or Reset, or once by
 * onTrigger when startByTrigger is set; Update fires it after the 0.7-second born effect and then
 * starts the Spawner coroutine, which repeats the wait, effect and spawn cycle. The live count
 * rises per spawn and falls through onArrived.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MonsterBornGroup
{
	public Transform MonsterType;
	public float fWaitTime;
	public int iBornCnt;
	public string strPoolName = "MonsterSmall";
}

public class MonsterBornDoor : SMComponent {
	[SerializeField]
	private MonsterBornGroup[] MonsterBornGroups;
	public float checkSec = 1f;
	public bool startByTrigger;
	public int existCnt;
	public bool TowardsLeft;
	
	/// <summary>
	/// Pools by name, filled on first use by CreateByGroupIndex.
	/// </summary>
	private Dictionary<string,PathologicalGames.SpawnPool> m_aPools = new Dictionary<string, PathologicalGames.SpawnPool>();
	private PathologicalGames.SpawnPool		m_pool;
	/// <summary>
	/// 1 when TowardsLeft, else -1; used as the sign of each spawned monster's x scale.
	/// </summary>
	private int  							m_flip;
	private int								m_iCurExistCnt;
	
	private int	 							m_iCurGroupCnt;
	private int	 							m_iBornGroupIndex;
	private int	 							m_iGroupLen;
	private GameObject						m_EffectBorn;
	private float							m_fEffectTime = 0.7f;
	private bool							m_bReadyForSpawn;
	private float							m_fCurReadyTime;
	private bool							m_bTriggered;
	// Use this for initialization
	void Start () {
		m_iGroupLen = MonsterBornGroups.Length;
		Transform bornEffect = transform.FindChild("ReleaseMonster");
		if(bornEffect)
		{
			m_EffectBorn = bornEffect.gameObject;
			m_EffectBorn.SetActive(false);
		}
		
		if(!startByTrigger)
		{
			checkInitSpawn();
		}
	}
	
	public override void Reset()
	{	
		if(!isActiveAndEnabled) return;
		// Stops a running Spawner so the spawn started below doesn't run alongside it.
		StopAllCoroutines();
		m_iCurExistCnt = 0;
		
		if(!startByTrigger)
		{
			checkInitSpawn();
		}
	}
	
	void Update() {
		if(m_bReadyForSpawn)
		{
			m_fCurReadyTime += Time.deltaTime;
			if(m_fCurReadyTime >= m_fEffectTime)
			{
				CreateByGroupIndex(MonsterBornGroups[m_iBornGroupIndex]);
				OnSpawnNext();
				m_iCurExistCnt++;
				startToProduce();
				m_bReadyForSpawn = false;
			}
		}
	}
	
	public void onTrigger()
	{
		if(!m_bTriggered)	//make sure every door only send monster once.
		{
			m_flip = TowardsLeft ? 1 : -1;
			m_bReadyForSpawn = true;	
			m_bTriggered = true;
		}
	}
	
	public void onArrived()
	{
		m_iCurExistCnt--;
	}
	
	public void checkInitSpawn()
	{
		m_iBornGroupIndex = 0;
		m_iCurGroupCnt = 0;
		m_flip = TowardsLeft ? 1 : -1;
		
		// When the door is already full, the effect and first spawn are skipped and Spawner takes
		// over the waiting.
		if(existCnt == 0 || m_iCurExistCnt < existCnt)
		{
			if(m_EffectBorn != null)
			{
				m_EffectBorn.SetActive(false);
				// Toggling off then on restarts the effect object even if it was still active.
				m_EffectBorn.SetActive(true);
			}
			m_fCurReadyTime = 0;
			m_bReadyForSpawn = true;
		}
		else
		{
			startToProduce();
		}
	}
	
	
	void startToProduce()
	{
		StartCoroutine(Spawner());
	}
	
	void CreateByGroupIndex(MonsterBornGroup bornInfo)
	{
		if(!PathologicalGames.PoolManager.Pools.ContainsKey(bornInfo.strPoolName))
		{
			// A new pool is created under this door's parent and cached; a pool that already
			// exists is looked up and cached instead.
			var pool = PathologicalGames.PoolManager.Pools.Create(bornInfo.strPoolName,transform.parent.gameObject);
			if(pool != null)
			{
				m_aPools[bornInfo.strPoolName] = pool;
			}
		}
		if(!m_aPools.ContainsKey(bornInfo.strPoolName))
		{
			m_aPools[bornInfo.strPoolName] = PathologicalGames.PoolManager.Pools[bornInfo.strPoolName];
		}
		
		if(!m_aPools[bornInfo.strPoolName].prefabPools.ContainsKey(bornInfo.strPoolName))
		{
			var prePool = new PathologicalGames.PrefabPool(bornInfo.MonsterType);
			prePool.preloadAmount = 5;
			prePool.cullDespawned = true;
			prePool.cullAbove = 10;
			prePool.cullDelay = 1;
			prePool.limitInstances = true;
			prePool.limitAmount = 20;
			prePool.limitFIFO = true;

			m_aPools[bornInfo.strPoolName].CreatePrefabPool(prePool);
		}			
		
		Transform tr = m_aPools[bornInfo.strPoolName].Spawn(bornInfo.MonsterType);
		tr.localPosition = transform.localPosition;
		Vector3 scale = tr.localScale;
		// Keeps the prefab's scale magnitude and sets only the sign of x.
		scale.x = m_flip*Mathf.Abs(scale.x);
		tr.localScale = scale;
	}
	
	IEnumerator Spawner()
	{
		//check at start
		if(existCnt != 0 && m_iCurExistCnt >= existCnt)
		{
			yield return new WaitForSeconds(checkSec);
		}
		
		while(true)
		{
			if(existCnt == 0 || m_iCurExistCnt < existCnt)
			{	
				// The effect time is taken out of the group's wait, so the gap between spawns is
				// max(fWaitTime, 0.7) seconds; e.g. fWaitTime 2 waits 1.3 then 0.7.
				float time = Mathf.Max(MonsterBornGroups[m_iBornGroupIndex].fWaitTime - m_fEffectTime,0f);
				yield return new WaitForSeconds(time);
				if(m_EffectBorn != null)
				{
					m_EffectBorn.SetActive(false);
					m_EffectBorn.SetActive(true);
				}
				yield return new WaitForSeconds(m_fEffectTime);
				CreateByGroupIndex(MonsterBornGroups[m_iBornGroupIndex]);
				OnSpawnNext();
				m_iCurExistCnt++;
			}
			else
			{
				yield return new WaitForSeconds(checkSec);
			}
		}
	}
	
	void OnSpawnNext()
	{
		m_iCurGroupCnt++;
		// Example with groups A (iBornCnt 2) and B (iBornCnt 1): spawns go A, A, B, A, and so on.
		// An iBornCnt of 0 or 1 still yields one spawn before moving on.
		if(m_iCurGroupCnt >= MonsterBornGroups[m_iBornGroupIndex].iBornCnt)
		{
			m_iCurGroupCnt = 0;
			m_iBornGroupIndex++;
		}
		if(m_iBornGroupIndex >= m_iGroupLen)
		{
			m_iBornGroupIndex = 0;
		}
	}
}
