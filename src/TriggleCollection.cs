/*
 * Grants the item and deactivates itself when a role enters, so it is collected once unless
 * reactivated.
 */
using UnityEngine;

public class TriggleCollection : MonoBehaviour {

	public int				m_iItemID = 1;
	public int				m_iCnt = 1;

	void OnTriggerEnter2D(Collider2D other){
		if(T_UtilityMgr.isRole(other.gameObject.tag)) {
			gameObject.SetActive(false);
			Singleton<T_ItemMgr>.Instance.onGetItem(m_iItemID, m_iCnt);
		}
	}
}
