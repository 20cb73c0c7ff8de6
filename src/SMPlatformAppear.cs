/*
 * A platform that appears when a role touches it: it fades in, stays for m_fShowTime, then fades
 * out, its collider switching off as the fade out begins. By default it fires once until Reset.
 */
using UnityEngine;

public class SMPlatformAppear : SMPlatform
{
	public bool m_bTriggerOnce = true;
	private bool m_bAlreadyTriggered = false;
	
	private string m_strAudioName = "Play_sfx_platappear"; 
	
	void OnCollisionEnter2D( Collision2D other )
	{
		if ( isPlatformCanTrigger( other.gameObject.tag ) && !m_bAlreadyTriggered )
		{
			OnShow();
			
			if( m_bTriggerOnce )
			{
				m_bAlreadyTriggered = true;
			}
		}
	}
	
	public override void Reset ()
	{
		base.Reset ();
		m_bAlreadyTriggered = false;
	}
	
	void OnCollisionExit2D( Collision2D other )
	{

	}
	
	public override void OnShow()
	{
		base.OnShow ();
		
		if( m_alphaFade != null )
		{
			m_alphaFade.startAlphaFade( eFadeState.E_STATE_FADE_IN, m_fFadeInTime, m_fShowTime, m_fFadeOutTime );
			// The sound plays only when a fade component is present.
			playAudio( m_strAudioName );
		}
	}
	
	public override void OnFadeFinished()
	{

	}
	
	public override void OnFadeHidden()
	{
		if( m_collider != null )
		{
			m_collider.enabled = false;
		}
	}
}
