using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The item bag. Filled from the save (initBag), written back into it on every save
/// (updateBagData, called by T_ConfigMgr.SaveData).
/// </summary>
public class T_ItemMgr : Singleton<T_ItemMgr>
{
	private List<BagItem>	m_Bag = new List<BagItem>();

	public void initBag(ref DataInfo info)
	{
		m_Bag.Clear();
		if (info != null && info.Items != null)
		{
			foreach (BagItem item in info.Items)
			{
				if (item != null)
				{
					AddToBag(item.m_iID, item.m_iCnt);
				}
			}
		}
	}

	public void updateBagData(ref DataInfo info)
	{
		if (info != null)
		{
			BagItem[] items = new BagItem[m_Bag.Count];
			for (int i = 0; i < m_Bag.Count; i++)
			{
				items[i] = new BagItem();
				items[i].m_iID = m_Bag[i].m_iID;
				items[i].m_iCnt = m_Bag[i].m_iCnt;
			}
			info.Items = items;
		}
	}

	/// <summary>
	/// Adds to the bag (a unique item is held once at most), checks the collect achievements, saves.
	/// </summary>
	public void onGetItem(int id, int cnt = 1)
	{
		AddToBag(id, cnt);
		ItemInfo itemInfo = null;
		if (Singleton<T_ConfigMgr>.Instance.GetItemInfoByID(id, ref itemInfo) && itemInfo.IsUnique)
		{
			GetBagItem(id).m_iCnt = 1;
		}
		Debug.Log("T_ItemMgr: got item " + id + " x" + cnt + ", now " + getItemCnt(id));

		Singleton<T_AchievementMgr>.Instance.onGetItem();
		Singleton<T_ConfigMgr>.Instance.SaveData();
	}

	public bool isItemEnough(int id, int cnt)
	{
		return getItemCnt(id) >= cnt;
	}

	private int getItemCnt(int id)
	{
		BagItem item = GetBagItem(id);
		return item != null ? item.m_iCnt : 0;
	}

	private void AddToBag(int id, int cnt)
	{
		BagItem item = GetBagItem(id);
		if (item == null)
		{
			item = new BagItem();
			item.m_iID = id;
			m_Bag.Add(item);
		}
		item.m_iCnt += cnt;
	}

	private BagItem GetBagItem(int id)
	{
		foreach (BagItem item in m_Bag)
		{
			if (item.m_iID == id)
			{
				return item;
			}
		}
		return null;
	}
}
