/*
 * Fades a platform in on an enter trigger and out on an exit trigger through SMAlphaFade.
 * SMAlphaFade reads and writes the colour through getColor and setColor. Unless m_bShow is set,
 * Start hides the platform by setting alpha to 0 and keeping its RGB.
 */
using UnityEngine;

public class TriggerAppear : SMComponent, IAlphaFade, ITriggerTarget {

	public float			m_fFadeTime = 0f;
	public bool				m_bShow = false;

	private string			m_strDefaultAudio = "Play_sfx_platappear";

	private SMAlphaFade		m_Fade;
	private SpriteRenderer	m_SR;
	private Color			m_oriColor;

	void Start(){
		m_Fade = GetComponent<SMAlphaFade>( );
		m_SR = GetComponent<SpriteRenderer>();
		if(m_Fade != null) m_Fade.SetObj(this);

		// The colour is read before hiding, so the full RGB is kept for fading back in.
		m_oriColor = getColor();

		if(!m_bShow && m_SR != null) {
			setColor(new Color(m_oriColor.r, m_oriColor.g, m_oriColor.b, 0));
		}
	}

	public void DoEnterTrigger(){
		if(m_Fade != null) {
			m_Fade.startAlphaFade(eFadeState.E_STATE_FADE_IN, m_fFadeTime, 0, m_fFadeTime);

			// An empty audio name from the base component falls back to the platform-appear sound.
			string strAudio = m_strAudio == string.Empty ? m_strDefaultAudio : m_strAudio;
			playAudio(strAudio);
		}
	}

	public void DoExitTrigger(){
		if(m_Fade != null) {
			m_Fade.startAlphaFade(eFadeState.E_STATE_FADE_OUT, m_fFadeTime, 0, m_fFadeTime);
		}
	}

	public void DoTrigger(GameObject obj = null, TriggerInfo value = null){}

	public void setColor(Color color) {
		if(m_SR != null) m_SR.color = color;
	}

	public Color getColor() {
		if(m_SR != null) return m_SR.color;
		// Without a SpriteRenderer, getColor returns black and setColor does nothing.
		return Color.black;
	}

}
