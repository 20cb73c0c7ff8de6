/*
 * A switch whose press sends the move target's position to the target's ITriggerTarget; unlike its
 * base it plays no sound.
 */
using UnityEngine;

public class SMButtonSwitchMoveTo : SMButtonSwitch
{	
	public GameObject m_moveTarget;
	
	public override void DoButtonDown ()
	{
		if( m_triggerTarget != null )
		{
			ITriggerTarget trigger = m_triggerTarget.GetComponent<ITriggerTarget>();
			if( null != trigger )
			{
				// With no move target the trigger is not fired, but the group is still informed.
				if( m_moveTarget != null )
				{
					TriggerInfo info = new TriggerInfo();
					info.m_vPos = m_moveTarget.transform.position;
					trigger.DoTrigger( this.gameObject, info );
				}

				if( null != m_buttonGroup )
				{
					m_buttonGroup.onButtonDown( this );
				}
			}
		}
	}
}
