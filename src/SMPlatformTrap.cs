/*
 * A platform that, when a role touches it, switches to the trap sprite, plays a sound and, after
 * m_fTrapAppearTime seconds, respawns that role through the game manager with a trap death.
 * Without m_TrapSprite it does nothing.
 */
using UnityEngine;

public class SMPlatformTrap : SMPlatform 
{
	public Sprite m_TrapSprite;
	public float m_fTrapAppearTime = 0.2f;
	
	private SpriteRenderer m_spriteRenderer;
	private Sprite m_oriSprite;
	private float m_fCurTime = 0;
	private bool m_bCount = false;
	private string m_strTagName;
	private string m_strDefaultAudio = "Play_sfx_plattrap"; 

	void Start ()
	{
		m_spriteRenderer = GetComponent<SpriteRenderer>();
		if( null != m_spriteRenderer )
		{
			m_oriSprite = m_spriteRenderer.sprite;
		}
	}
	
	void Update ()
	{
		if( m_bCount )
		{
			m_fCurTime += Time.deltaTime;
			if( m_fCurTime >= m_fTrapAppearTime )
			{
				m_bCount = false;
				Singleton<T_GameMgr>.Instance.Respawn( m_strTagName, eDeathType.E_DEATH_TRAP );
			}
		}
	}
	
	void OnCollisionEnter2D( Collision2D other )
	{
		if( T_UtilityMgr.isRole( other.gameObject.tag ) )
		{
			// A second role touching during the countdown restarts it and becomes the one
			// respawned.
			m_strTagName = other.gameObject.tag;
			if( m_TrapSprite != null )
			{
				m_spriteRenderer.sprite = m_TrapSprite;
				m_bCount = true;
				m_fCurTime = 0;
				
				string strSound = m_strAudio == string.Empty ? m_strDefaultAudio : m_strAudio;
				playAudio( strSound );
			}
		}
	}
	
	public override void Reset ()
	{
		base.Reset ();
		m_bCount = false;
		if( null != m_spriteRenderer )
		{
			m_spriteRenderer.sprite = m_oriSprite;
		}
	}
}
