/*
 * Shows the screen by fading the cover away and hides the door at start. It then counts
 * EVENT_SWITCH_TARGET events and activates the door once m_iNPCNeedToTalk of them have arrived.
 */
using UnityEngine;

// 在演出结束后激活场景2.0-5-0的门
public class Lv20501Controller : SMComponent {

    public GameObject m_Door;
    private int m_iNPCTalked = 0;
    private int m_iNPCNeedToTalk = 5;
	// Use this for initialization
	void Start () {
        Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_SWITCH_TARGET, gameObject, "OnNPCTalkEnd");
        Singleton<T_LevelMgr>.Instance.PlayScreenFadeToHide();
        if(m_Door != null)
        {
            m_Door.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnNPCTalkEnd(TriggerEvent evt)
    {
        m_iNPCTalked++;
        // With the count at 5, the fifth event shows the door; later events only activate it
        // again.
        if(m_iNPCTalked >= m_iNPCNeedToTalk)
        {
            m_Door.SetActive(true);
        }
    }

}
