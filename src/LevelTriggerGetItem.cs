/*
 * Grants item m_iGetItemID once, on the first entry by any collider that meets the requirement.
 */
using UnityEngine;

// 道具收集
public class LevelTriggerGetItem : MonoBehaviour
{
	// 要获得的道具ID
	public int m_iGetItemID = 0;
	
	private bool m_bTriggered = false;
	// 要触发所需要的道具ID  为0则无条件
	private int m_iNeedID = 0;
	
	void Awake()
	{
		// 获取一次性道具的道具信息
		ItemInfo itemInfo = new ItemInfo();
		if (Singleton<T_ConfigMgr>.Instance.GetItemInfoByID(m_iGetItemID, ref itemInfo))
		{
			// When the config knows the item, entry requires holding one of item ID 1; otherwise
			// entry is unconditional.
			m_iNeedID = 1;
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (m_bTriggered)
		{
			return;
		}
		
		if (m_iNeedID == 0 || Singleton<T_ItemMgr>.Instance.isItemEnough(m_iNeedID, 1))
		{
			// 加道具
			Singleton<T_ItemMgr>.Instance.onGetItem(m_iGetItemID);
			
			// This is set only after granting, so an unmet requirement leaves the trigger armed.
			m_bTriggered = true;
		}
	}
}
