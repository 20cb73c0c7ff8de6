/*
 * Deactivates the object at Start when the item manager already holds at least one of m_iItemID.
 */
using UnityEngine;

// 根据道具状态来判断初始隐藏
public class InitItemState : SMComponent 
{
	// 道具ID
	public int m_iItemID;
	// 是否是一次性的
	// 取否用于收集物先激活再判断消失的情况.
	public bool m_bIsUnique = true;
	
	void Start () 
	{
		if (Singleton<T_ItemMgr>.Instance.isItemEnough(m_iItemID, 1))
		{
			this.gameObject.SetActive(false);
		}
	}
}
