/*
 * Rotates the object about z while m_bOpened is set, alternating m_fLastingTime seconds of turning
 * with m_fWaitingTime seconds of rest, and flags a role's PlayerControllerBase as it enters or
 * leaves the trigger.
 */
using UnityEngine;

public class RotatableBridge : MonoBehaviour
{
	public bool m_bOpened = false;
	public bool m_bClockWise = false;
	public float m_fSpeed;
	public float m_fLastingTime;
	public float m_fWaitingTime;
	
	private int m_iSignal;
	private float m_fCurTime;
	private bool m_bRotating;
	
	void Start()
	{
		// -1 makes a positive m_fSpeed, in degrees per second, turn clockwise.
		m_iSignal =  m_bClockWise ? -1 : 1;
		// If m_bOpened is set only after Start, the cycle begins in its rest phase.
		if( m_bOpened )
		{
			m_bRotating = true;
		}
	}
	
	void Update()
	{
		if( m_bOpened )
		{
			m_fCurTime += Time.deltaTime;
			if( m_bRotating )
			{
				float fAngle = Time.deltaTime * m_iSignal * m_fSpeed;
				transform.Rotate( new Vector3( 0, 0, fAngle) );
				// E.g. lasting 2, waiting 1: 2 s turning, 1 s at rest, repeated; the timer
				// restarts at 0 on each switch.
				if( m_fCurTime >= m_fLastingTime )
				{
					m_bRotating = false;
					m_fCurTime = 0;
				}
			}
			else
			{
				//Rotation bridge should be stop
				if( m_fCurTime >= m_fWaitingTime )
				{
					m_bRotating = true;
					m_fCurTime = 0;
				}
			}
		}
	}
	
	void OnTriggerEnter2D( Collider2D other )
	{
		if( T_UtilityMgr.isRole( other.gameObject.tag ) )
		{
			GameObject player = other.gameObject;
			// A role collider under a role parent counts as that parent.
			if( player.transform.parent != null && T_UtilityMgr.isRole( player.transform.parent.tag ) )
			{
				player = player.transform.parent.gameObject;
			}
			
			PlayerControllerBase playerCon = player.GetComponent<PlayerControllerBase>();
			playerCon.setRotationBridgeState( true );
		}
	}
	
	void OnTriggerExit2D( Collider2D other )
	{
		if( T_UtilityMgr.isRole( other.gameObject.tag ) )
		{
			GameObject player = other.gameObject;
			if( player.transform.parent != null && T_UtilityMgr.isRole( player.transform.parent.tag ) )
			{
				player = player.transform.parent.gameObject;
			}
			PlayerControllerBase playerCon = player.GetComponent<PlayerControllerBase>();
			playerCon.setRotationBridgeState( false );
		}
	}
}
