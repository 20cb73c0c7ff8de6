/*
 * A platform that, once touched by a role, shrinks its x scale from the original to m_fMinScale
 * over m_fScaleTime, optionally dispatching EVENT_PLATFORM_SCALE_END when it gets there; Reset
 * restores the original scale.
 */
using UnityEngine;

public class SMPlatformScale : SMPlatform 
{
	public float m_fScaleTime = 2.0f;
	public float m_fMinScale = 0.3f;
	public bool m_bSendMsg = false;
	
	protected Vector3 m_vOriScale;
	
	private float m_fScaleLastingTime = 0;
	private bool m_bScaling = false;
	
	void Awake()
	{
		m_vOriScale = transform.localScale;
	}
	
	void Update()
	{
		OnScale();
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		// Once shrunk to the minimum it stays there until Reset.
		if( isPlatformCanTrigger( other.gameObject.tag ) && m_fScaleLastingTime < m_fScaleTime )
		{
			m_bScaling = true;
		}
	}
	
	void OnScale()
	{
		if( m_bScaling )
		{
			m_fScaleLastingTime += Time.deltaTime;
			// E.g. original x 1, minimum 0.3, time 2: x is 0.65 after 1 s and 0.3 from 2 s on,
			// since Lerp clamps.
			float fScaleX= Mathf.Lerp( m_vOriScale.x, m_fMinScale, m_fScaleLastingTime / m_fScaleTime );
			
			transform.localScale = new Vector3( fScaleX, m_vOriScale.y, m_vOriScale.z );
			
			if( fScaleX <= m_fMinScale )
			{
				m_bScaling = false;
				sendScaleEndMsg();
			}
			
			// A minimum of exactly 0 sends the end message and then hides the sprite and collider.
			if( fScaleX <= 0 )
			{
				m_bScaling = false;
				if( m_sprite != null )
				{
					m_sprite.enabled = false;
				}
				if( m_collider != null )
				{
					m_collider.enabled = false;
				}
			}
		}
	}
	
	void sendScaleEndMsg()
	{
		if( m_bSendMsg )
		{	
			Singleton<T_EventMgr>.Instance.dispatchEvent( new TriggerEvent( TriggerEvent.EVENT_PLATFORM_SCALE_END ) );
		}
	}
	
	public override void Reset ()
	{
		base.Reset();
		m_fScaleLastingTime = 0;
		m_bScaling = false;
		transform.localScale = m_vOriScale;
	}
}
