/*
 * Base for sprite platforms that show and hide through an SMAlphaFade on the same object, serving
 * as its IAlphaFade via the SpriteRenderer colour and routing its two events to virtual hooks for
 * subclasses.
 */
using UnityEngine;

public class SMPlatform : SMComponent, IAlphaFade
{
	public float m_fFadeInTime = 0.3f;
	public float m_fShowTime = 2.0f;
	public float m_fFadeOutTime = 0.3f;
	
	public bool m_bShow = false;
	
	protected Color m_oriColor;
	protected SpriteRenderer m_sprite;
	protected SMAlphaFade m_alphaFade;
	protected BoxCollider2D m_collider;

	// Use this for initialization
	void Start ()
	{
		m_sprite = GetComponent<SpriteRenderer>();
		m_alphaFade = GetComponent<SMAlphaFade>();
		m_collider = GetComponent<BoxCollider2D>();
		
		// Captured before the hidden alpha is applied, so m_oriColor keeps the authored alpha that
		// Reset restores.
		m_oriColor = getColor();
		if( !m_bShow && m_sprite != null )
		{
			setColor(new Color( m_oriColor.r, m_oriColor.g, m_oriColor.b, 0 ) );
		}
		
		if( m_alphaFade != null )
		{
			m_alphaFade.SetObj( this );
			m_alphaFade.FadeFinishedMsg += OnFadeFinished;
			m_alphaFade.FadeHiddenMsg += OnFadeHidden;
		}
	}
	
	protected bool isPlatformCanTrigger( string tag )
	{
		return T_UtilityMgr.isRole( tag );
	}
	
	public override void Reset ()
	{
		// The full colour goes first; the fade's Reset then sets alpha to 1 or 0 by m_bShow.
		setColor( m_oriColor );
		
		if( m_sprite != null )
		{
			m_sprite.enabled = true;
		}
		
		if( m_collider != null )
		{
			m_collider.enabled = true;
		}
		
		if( null != m_alphaFade )
		{
			m_alphaFade.Reset( m_bShow );
		}
	}
	
	public virtual void OnShow()
	{
		
	}
	
	public virtual void OnHidden()
	{
		
	}
	
	public virtual void OnHint()
	{
		
	}
	
	public virtual void OnFadeFinished()
	{
		
	}
	
	public virtual void OnFadeHidden()
	{
		
	}
	
	public Color getColor()
	{
		if( m_sprite != null )
		{
			return m_sprite.color;
		}
		
		// Without a renderer the colour reads as black and setColor does nothing.
		return Color.black;
	}
	
	public void setColor(Color color)
	{
		if( m_sprite != null )
		{
			m_sprite.color = color;
		}
	}
	
	void onDestroy()
	{
		if( m_alphaFade != null )
		{
			m_alphaFade.FadeFinishedMsg -= OnFadeFinished;
			m_alphaFade.FadeHiddenMsg -= OnFadeHidden;
		}
	}
}
