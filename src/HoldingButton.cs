/*
 * A button that stays pressed while touched. A role's stay sets the state to true, and any exit
 * sets it back to false. Each change updates the Animator's SwitchState and calls DoTrigger on the
 * target's ITriggerTarget. Once alreadyTriggered runs, none of the handlers change anything.
 */
using UnityEngine;

// 持续按钮（触发式）
public class HoldingButton : SMComponent 
{
	// 最后触发状态
	public bool m_bLastState = false;
	
	// 触发对象
	public GameObject m_triggerTarget;
	
	private Animator m_Anim;

	private bool m_bCurTrigger;

	private bool m_bAlreadyTriggered = false;
	
	void Start () 
	{
		m_Anim = GetComponent<Animator>();
		
		m_Anim.SetBool("SwitchState", m_bLastState);
	}

	// 触发动画
	void OnTriggerEnter2D(Collider2D other)
	{
		// Audio plays on entry only while no contact is being tracked.
		if (!m_bAlreadyTriggered)
			if (!m_bCurTrigger)
				playAudio();
	}
	
	void OnTriggerStay2D(Collider2D other)
	{
		if (!m_bAlreadyTriggered)
		{
			if (!m_bCurTrigger)
			{
				// This is set on the first stay of any collider, so only that stay's tag is
				// checked until an exit clears the flag.
				m_bCurTrigger = true;

				if (T_UtilityMgr.isRole(other.gameObject.tag) && m_bLastState == false)
				{
					m_bLastState = true;

					m_Anim.SetBool("SwitchState", m_bLastState);

					DoTargetTrigger();
				}
			}
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		m_bCurTrigger = false;

		if (!m_bAlreadyTriggered)
		{
			if (m_bLastState == true)
			{
				m_bLastState = false;
				
				m_Anim.SetBool("SwitchState", m_bLastState);
				
				DoTargetTrigger();
			}
		}
	}

	void DoTargetTrigger()
	{
		if (m_triggerTarget != null)
		{
			ITriggerTarget target = m_triggerTarget.GetComponent<ITriggerTarget>();
			
			if (target != null)
			{
				target.DoTrigger(this.gameObject);
			}
		}
	}
	
	void alreadyTriggered()
	{
		m_bAlreadyTriggered = true;
	}
}
