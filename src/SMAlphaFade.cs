/*
 * Drives an IAlphaFade object's alpha through a per-frame state machine: fade in to alpha 1, hold
 * for the show time, then fade out to alpha 0, raising FadeHiddenMsg as the fade out begins and
 * FadeFinishedMsg when the sequence ends. SetObj must be called before any fade has an effect, and
 * startAlphaFade chooses the state to begin in.
 */
using UnityEngine;

public class SMAlphaFade : MonoBehaviour 
{
	public delegate void OnFadeFinishedDelegate();
	public event OnFadeFinishedDelegate FadeFinishedMsg;
	public event OnFadeFinishedDelegate FadeHiddenMsg;
	
	private eFadeState m_curState;
	private float m_fFadeInTime = 1.0f;
	private float m_fFadeOutTime = 1.0f;
	
	private Color m_oriColor;
	private Color m_startColor;
	private Color m_targetColor;
	private Color m_curColor;
	
	private float m_fShowTime;
	private IAlphaFade m_obj;
	private float m_curTime;
	/// <summary>
	/// Sets the object that need alpha fade effect.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void SetObj( IAlphaFade obj )
	{
		m_obj = obj;
		// The RGB of this colour is kept by every fade and by Reset.
		m_oriColor = m_obj.getColor();
	}
	
	public void Reset( bool bShow )
	{
		m_curState = eFadeState.E_STATE_NONE;
		m_curTime = 0;
		float fAlpha = bShow ? 1.0f : 0.0f;
		
		if( null != m_obj )
		{
			m_obj.setColor( new Color( m_oriColor.r, m_oriColor.g, m_oriColor.b, fAlpha ) );
		}
	}
	
	public void startAlphaFade( eFadeState state, float fadeInTime, float showTime, float fadeOutTime )
	{
		m_fFadeInTime = fadeInTime;
		m_fShowTime = showTime;
		m_fFadeOutTime = fadeOutTime;
		m_curState = state;
		
		if( m_obj != null )
		{
			// Only a fade out targets alpha 0; starting in E_STATE_FADE_IN or E_STATE_SHOW targets
			// 1.
			float fAlpha = m_curState == eFadeState.E_STATE_FADE_OUT ? 0.0f : 1.0f;
			m_targetColor = new Color( m_oriColor.r, m_oriColor.g, m_oriColor.b, fAlpha );
			m_startColor = m_obj.getColor();
		}
		m_curTime = 0;
	}
	
	void Update()
	{
		if( m_curState == eFadeState.E_STATE_NONE ||  null == m_obj )
		{
			return;
		}
		
		m_curTime += Time.deltaTime;
		if( m_curState == eFadeState.E_STATE_FADE_IN )
		{	
			// Color.Lerp clamps its factor to 1, so with fadeInTime 0.5 and a starting alpha of 0
			// the alpha is 0.5 after 0.25 s and 1 from 0.5 s on.
			m_curColor = Color.Lerp( m_startColor, m_targetColor, m_curTime * (1 / m_fFadeInTime) );
			m_obj.setColor( m_curColor );
			if( m_curColor.a >= 1.0f )
			{
				m_curState = eFadeState.E_STATE_SHOW;
				m_curTime = 0;
			}
		}
		else if( m_curState == eFadeState.E_STATE_SHOW )
		{
			// A show time of 0.1 s or less ends the sequence here with FadeFinishedMsg, skipping
			// the fade out and FadeHiddenMsg.
			if( m_fShowTime <= 0.1f )
			{
				//fixed, no need to wait time
				m_curState = eFadeState.E_STATE_NONE;
				FadeFinished();
			}
			else if( m_curTime >= m_fShowTime )
			{
				m_curState = eFadeState.E_STATE_FADE_OUT;
				m_targetColor = new Color( m_oriColor.r, m_oriColor.g, m_oriColor.b, 0 );
				m_startColor = m_obj.getColor();
				m_curTime = 0;
				// FadeHiddenMsg is raised only on this path, not when startAlphaFade begins
				// directly in E_STATE_FADE_OUT.
				FadeHidden();
			}
		}
		else if( m_curState == eFadeState.E_STATE_FADE_OUT )
		{
			// Both fades lerp from the colour the object had when they began.
			m_curColor = Color.Lerp( m_startColor, m_targetColor, m_curTime * ( 1 / m_fFadeOutTime ) );
			m_obj.setColor( m_curColor );
			if( m_curColor.a <= 0 )
			{
				m_curState = eFadeState.E_STATE_NONE;
				FadeFinished();
				m_curTime = 0;
			}
		}
	}
	
	void FadeFinished()
	{
		if( FadeFinishedMsg != null )
		{
			FadeFinishedMsg();
		}
	}
	
	void FadeHidden()
	{
		if( FadeHiddenMsg != null )
		{
			FadeHiddenMsg();
		}
	}
}
