/*
 * A toggle button like SMButtonSwitch that can fire several targets: the single m_triggerTarget
 * when set, otherwise each entry of m_aTriggerTargets having an ITriggerTarget. Every press then
 * informs the group and plays a sound, even if no target fired.
 */
using UnityEngine;

public class SMButtonSwitchTargets : SMButton
{
	public SMButtonGroup m_buttonGroup;	
	public GameObject[] m_aTriggerTargets;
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
		// Any collider entering sets m_bCurTrigger and only an exit clears it, so a press needs a
		// fresh entry; m_bAlreadyTrigger locks the button after a trigger-once press until Reset.
		if( !m_bCurTrigger && !m_bAlreadyTrigger )
		{
			// In a group, an already-on button ignores presses; as SMButtonGroup collects only
			// SMButtonSwitch children, it stays on until Reset.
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
		if( m_triggerTarget != null )
		{
			ITriggerTarget trigger = m_triggerTarget.GetComponent<ITriggerTarget>();
			if( null != trigger )
			{
				trigger.DoTrigger( this.gameObject, null );
			}
		}
		else if( m_aTriggerTargets != null ) 
		{
			for( int i = 0; i < m_aTriggerTargets.Length; i++ )
			{
				if( m_aTriggerTargets[i] != null )
				{
					ITriggerTarget trigger = m_aTriggerTargets[i].GetComponent<ITriggerTarget>();
					if( null != trigger )
					{
						trigger.DoTrigger( this.gameObject, null );
					}
				}
			}
		}
		
		if( null != m_buttonGroup )
		{
			// This button is not among the group's collected switches, so every one of them is set
			// off.
			m_buttonGroup.onButtonDown( this );
		}
		string strSound = m_strAudio == string.Empty ? m_strDefaultAudio : m_strAudio;
		playAudio( strSound );
	}
	
	public override void DoButtonUp ()
	{
		
	}
}
