/*
 * Toggles on each qualifying entry into its trigger, mirroring the state to the Animator's
 * SwitchState flag, then fires its target, informs its group and plays a sound. Roles press it
 * unless m_bTriggerByMonster limits it to monster-layer colliders.
 */
using UnityEngine;

public class SMButtonSwitch : SMButton
{
	public SMButtonGroup m_buttonGroup;
	public bool m_bTriggerByMonster = false;
	
	private Animator m_Anim;
	private bool m_bAlreadyTrigger = false;
	private bool m_bCurTrigger = false;
	private bool m_bSwitchState;
	private string m_strDefaultAudio = "Play_sfx_button"; 
	
	// Use this for initialization
	void Start ()
	{
		m_Anim = GetComponent<Animator>();
		SetState( m_bInitState );
	}

	public override void Reset ()
	{
		SetState( m_bInitState );
		m_bAlreadyTrigger = false;
	}
	
	public override void SetState( bool bState )
	{
		base.SetState( bState );
		m_bSwitchState = bState;
		m_Anim.SetBool( "SwitchState", m_bSwitchState );
	}
	
	void OnTriggerEnter2D( Collider2D other )
	{
		// Any entering collider sets m_bCurTrigger and any exit clears it, so one press happens
		// per stay; m_bAlreadyTrigger blocks all presses after a trigger-once press until Reset.
		if( !m_bCurTrigger && !m_bAlreadyTrigger )
		{
			// A grouped switch that is already on ignores presses, so only the group or Reset
			// switches it off.
			if( null != m_buttonGroup && m_bSwitchState == true )
			{
				return;
			}
			
			m_bCurTrigger = true;
			
			if( ( !m_bTriggerByMonster && T_UtilityMgr.isRole( other.gameObject.tag ) ) || 
				( m_bTriggerByMonster && T_UtilityMgr.isMonsterLayer( other.gameObject.layer ) ) )
			{
				if( m_bTriggerOnce == true )
				{
					m_bAlreadyTrigger = true;
				}
				
				SetState( !m_bSwitchState );
				
				DoButtonDown();
			}
		}
	}

	void OnTriggerExit2D( Collider2D other )
	{
		m_bCurTrigger = false;
	}
	
	public override void DoButtonDown ()
	{
		// Without a target carrying ITriggerTarget, the group and sound steps are skipped too.
		if( m_triggerTarget != null )
		{
			ITriggerTarget trigger = m_triggerTarget.GetComponent<ITriggerTarget>();
			if( null != trigger )
			{
				trigger.DoTrigger( this.gameObject, null );
				if( null != m_buttonGroup )
				{
					m_buttonGroup.onButtonDown( this );
				}
				string strSound = m_strAudio == string.Empty ? m_strDefaultAudio : m_strAudio;
				playAudio( strSound );
			}
		}
	}
	
	public override void DoButtonUp ()
	{
		
	}
}
