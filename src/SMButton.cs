/*
 * Base for pressable buttons, holding the start state, the trigger-once flag and a target; its
 * three hooks do nothing until overridden.
 */
using UnityEngine;

public class SMButton : SMComponent
{
	public bool m_bInitState = false;
	public bool m_bTriggerOnce = false;
	public GameObject m_triggerTarget;
	
	public virtual void SetState( bool bState )
	{
		
	}
	
	public virtual void DoButtonUp()
	{
		
	}
	
	public virtual void DoButtonDown()
	{
		
	}
}
