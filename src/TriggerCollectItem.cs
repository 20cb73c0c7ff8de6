/*
 * Grants the item whenever a role enters, and then calls DoTrigger with no arguments on an
 * ITriggerTarget on the same object, if there is one.
 */
using UnityEngine;

public class TriggerCollectItem : MonoBehaviour {

	public int				m_iItemID = 1;
	public int				m_iCnt = 1;

	private ITriggerTarget	m_triggerTarget;	

	void Start() {
		m_triggerTarget = GetComponent<ITriggerTarget>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(T_UtilityMgr.isRole(other.gameObject.tag)) {
			Singleton<T_ItemMgr>.Instance.onGetItem(m_iItemID, m_iCnt);

			if(m_triggerTarget != null) {
				m_triggerTarget.DoTrigger();
			}
		}
	}
}
