/*
 * Fades a sprite in when the object wakes. Unless m_bShow is set, its alpha starts at zero. If an
 * SMAlphaFade is on the same object, it is given this component as its colour target and starts a
 * fade-in over m_fFadeTime.
 */
using UnityEngine;

// 渐变出现（自动播放）
public class FadeAppear : SMComponent, IAlphaFade 
{
	// 是否初始显示
	public bool m_bShow = false;
	
	public float m_fFadeTime = 1.5f;
	
	protected Color m_oriColor;

	protected SpriteRenderer m_sprite;

	private SMAlphaFade m_alphaFade;

	void Awake () 
	{
		m_sprite = GetComponent<SpriteRenderer>();
		
		m_alphaFade = GetComponent<SMAlphaFade>();
		
		m_oriColor = getColor();
		
		if (!m_bShow && m_sprite != null)
		{
			// The colour channels are kept from the original colour; only alpha goes to 0.
			setColor(new Color(m_oriColor.r, m_oriColor.g, m_oriColor.b, 0.0f));
		}
		
		if (m_alphaFade != null)
		{
			m_alphaFade.SetObj(this);
			m_alphaFade.startAlphaFade(eFadeState.E_STATE_FADE_IN, m_fFadeTime, 0, m_fFadeTime);
		}
	}

	// 获取颜色
	public Color getColor()
	{
		if (m_sprite != null)
		{
			return m_sprite.color;
		}
		
		// Without a sprite this returns black, and setColor ignores writes.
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
		
	}
}
