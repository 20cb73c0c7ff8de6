/*
 * Toggles a switch when a role enters its trigger. It flips the state, shows it through the
 * animator and calls DoTrigger on the linked object's ITriggerTarget, passing this switch.
 */
using UnityEngine;

public class SwitchButton : MonoBehaviour {
	
	public bool				m_bSwitchState;		// true代表開啟動作
	public bool				m_bTriggerOnce;		        
	public GameObject		m_triggerTarget;

	private Animator		m_Anim;
	private bool			m_bAlreadyTrigger;	// 已經觸發過了
	private bool			m_bCurTrigger;		// 是否有啟動機關

	void Start () {
		m_Anim = transform.GetComponent<Animator>();

		m_Anim.SetBool("SwitchState", m_bSwitchState);
	}

	void OnTriggerEnter2D(Collider2D other){
		// m_bCurTrigger is set for any entering collider, role or not, and blocks further presses
		// until some collider exits. With m_bTriggerOnce, the first role press locks the switch
		// for good.
		if(!m_bCurTrigger && !m_bAlreadyTrigger) {
			m_bCurTrigger = true;

			if(T_UtilityMgr.isRole(other.gameObject.tag)) {
				if(m_bTriggerOnce) { m_bAlreadyTrigger = true; }

				m_bSwitchState = !m_bSwitchState;
				m_Anim.SetBool("SwitchState", m_bSwitchState);

				DoTargetTrigger();
				Debug.Log("enter SwitchState:"+m_bSwitchState + " "+name);
            }
		}
	}
					
	void OnTriggerExit2D(Collider2D other){
		m_bCurTrigger = false;
	}

	void DoTargetTrigger(){
		if( m_triggerTarget != null ){
			ITriggerTarget target = m_triggerTarget.GetComponent<ITriggerTarget>( );
			if( target != null ){
				target.DoTrigger(gameObject);
			}
		}
	}
}
