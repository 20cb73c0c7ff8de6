/*
 * When triggered, it shows m_target, hides its own object, broadcasts the switch-target event and
 * plays its sound.
 */
using UnityEngine;

public class SwitchTarget : SMComponent, ITriggerTarget {

	public bool				m_bTriggerOnce = true;
	public GameObject		m_target;

	private string			m_strDefaultAudio = "Play_sfx_change";
	private bool			m_bAlreadyTriggered;

	public void DoTrigger(GameObject obj = null, TriggerInfo value = null){
		// Without a target nothing happens; with m_bTriggerOnce only the first call acts.
		if( m_target != null && m_bAlreadyTriggered == false) {
			m_target.SetActive(true);
			gameObject.SetActive(false);

			sendSwithTargetMsg();

			if( m_bTriggerOnce ){
				m_bAlreadyTriggered = true;
			}

			playAudio(m_strDefaultAudio);
		}
	}

	public void DoEnterTrigger(){}

	public void DoExitTrigger(){}

	void sendSwithTargetMsg() {
		Singleton<T_EventMgr>.Instance.dispatchEvent(new TriggerEvent(TriggerEvent.EVENT_SWITCH_TARGET, 0, 0));
	}
}
