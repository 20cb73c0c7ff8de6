/*
 * A platform that fades in while the player or the shadow touches it and fades out once neither
 * does; with m_bTriggerOnce it locks and drops its collider after the first time both have left.
 */
using UnityEngine;

public class SMPlatformAppearByAction : SMPlatform 
{
	public bool m_bTriggerOnce = false;
	private bool m_bAlreadyTriggered = false;
	
	private bool m_bPlayerInCollider;
	private bool m_bShadowInCollider;
	
	public override void Reset ()
	{
		base.Reset ();
		m_bAlreadyTriggered = false;
	}
	
	void OnCollisionStay2D( Collision2D other )
	{
		if ( !m_bAlreadyTriggered && isPlatformCanTrigger( other.gameObject.tag ) )
		{
			if( T_UtilityMgr.isPlayer( other.gameObject.tag ) )
			{
				m_bPlayerInCollider = true;
			}
			else if( T_UtilityMgr.isShadow( other.gameObject.tag ) )
			{
				m_bShadowInCollider = true;
			}
			// This runs on every stay callback, and each call restarts the fade in from the
			// current colour.
			OnShow();
		}
	}
	
	void OnCollisionExit2D( Collision2D other )
	{
		if( T_UtilityMgr.isPlayer( other.gameObject.tag ) )
		{
			m_bPlayerInCollider = false;
		}
		else if( T_UtilityMgr.isShadow( other.gameObject.tag ) )
		{
			m_bShadowInCollider = false;
		}
		
		// The flags are updated first, so one leaving while the other remains does not hide the
		// platform.
		if ( isPlatformCanTrigger( other.gameObject.tag ) && !m_bPlayerInCollider && !m_bShadowInCollider )
		{
			OnHidden();
			
			if ( m_bTriggerOnce )
			{
				m_bAlreadyTriggered = true;
				if( m_collider != null )
				{
					m_collider.enabled = false;
				}
			}
		}
	}
	
	public override void OnShow()
	{
		base.OnShow ();
		
		if( m_alphaFade != null )
		{
			m_alphaFade.SetObj(this);
			m_alphaFade.startAlphaFade( eFadeState.E_STATE_FADE_IN, m_fFadeInTime, m_fShowTime, m_fFadeOutTime );
		}
	}
	
	public override void OnHidden()
	{
		base.OnHidden ();
		
		if( m_alphaFade != null )
		{
			m_alphaFade.SetObj(this);
			// Entering the fade out directly skips E_STATE_SHOW, so FadeHiddenMsg is not raised
			// here.
			m_alphaFade.startAlphaFade( eFadeState.E_STATE_FADE_OUT, m_fFadeInTime, m_fShowTime, m_fFadeOutTime );
		}
	}
}
