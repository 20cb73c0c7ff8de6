/*
 * Fades a sprite out when triggered and then deactivates the object. Awake forces full alpha when
 * m_bShow is set, registers this component as the fade target and subscribes to the fade-finished
 * callback. DoTrigger starts the fade-out over m_fFadeTime, and OnFadeFinished hides the object.
 */
using UnityEngine;

// 渐变消失（触发时）
public class FadeDisappear : SMComponent, IAlphaFade, ITriggerTarget 
{
	// 是否初始显示
	public bool m_bShow = true;
	
	public float m_fFadeTime = 1.5f;
	
	protected Color m_oriColor;
	
	protected SpriteRenderer m_sprite;
	
	private SMAlphaFade m_alphaFade;

	void Awake () 
	{
		m_sprite = GetComponent<SpriteRenderer>();
		
		m_alphaFade = GetComponent<SMAlphaFade>();
		
		m_oriColor = getColor();
		
		if (m_bShow && m_sprite != null)
		{
			setColor(new Color(m_oriColor.r, m_oriColor.g, m_oriColor.b, 1.0f));
		}
		
		if (m_alphaFade != null)
		{
			m_alphaFade.SetObj(this);
			
			m_alphaFade.FadeFinishedMsg += OnFadeFinished;
		}
	}
	
	// 获取颜色
	public Color getColor()
	{
		if (m_sprite != null)
		{
			return m_sprite.color;
		}
		
		return Color.black;
	}
	
	// 设置颜色
	public void setColor(Color color)
	{
		if (m_sprite != null)
		{
			m_sprite.color = color;
		}
	}

	void onDestroy()
	{
		if (m_alphaFade != null)
		{
			m_alphaFade.FadeFinishedMsg -= OnFadeFinished;
		}
	}

	/// <summary>
	/// This needs an SMAlphaFade on the same object, because m_alphaFade comes only from that
	/// lookup in Awake.
	/// </summary>
	public void DoTrigger (GameObject obj = null, TriggerInfo value = null)
	{
		// 开始渐变消失
		m_alphaFade.startAlphaFade(eFadeState.E_STATE_FADE_OUT, m_fFadeTime, 0, m_fFadeTime);
	}

	public void DoEnterTrigger()
	{

	}

	public void DoExitTrigger()
	{

	}

	public void OnFadeFinished()
	{
		this.gameObject.SetActive(false);
	}
}
