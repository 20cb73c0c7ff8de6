/*
 * Sends a role to m_Destination after it has stood in the portal's trigger for m_fDelayTime
 * seconds: entry opens the portal and plays a door sound, leaving cancels, and when the delay runs
 * out the transfer starts unless the level reports dying.
 */
using UnityEngine;

public class SMPortal : SMComponent
{	
	public float m_fDelayTime;
	public Transform m_Destination;
	public Sprite m_OpenSprite;
	
	private float m_fCurTimer;
	private bool m_bStartCounter;
	private string m_strCurTag;
	private Sprite m_CloseSprite;
	private SpriteRenderer m_SpriteRenderer;
	
	public string m_strTransferAudio = "Play_sfx_transfer";
	public string m_strDoorAudio = "Play_sfx_transferdoor";	
	
	void Start()
	{
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
		if( m_SpriteRenderer != null )
		{
			m_CloseSprite = m_SpriteRenderer.sprite;
		}
	}
	
	void Update()
	{
		if( m_bStartCounter )
		{
			m_fCurTimer += Time.deltaTime;
			if( m_fCurTimer >= m_fDelayTime )
			{
				// The sprite closes and the countdown ends whether or not the transfer happened.
				if( !Singleton<T_LevelMgr>.Instance.isDying() )
				{
					Singleton<T_LevelMgr>.Instance.StartTransferEffectByTag( m_strCurTag, m_Destination.position );
					playAudio(m_strTransferAudio);
				}
				m_bStartCounter = false;
				setSprite( false );
			}
		}
	}
	
 	void OnTriggerEnter2D( Collider2D other )
	{
		if( m_Destination != null && T_UtilityMgr.isRole( other.tag ) && !Singleton<T_LevelMgr>.Instance.isDying() )
		{
			m_bStartCounter = true;
			// A later role entering replaces the tag and restarts the delay; only that tag's exit
			// cancels.
			m_strCurTag = other.tag;
			m_fCurTimer = 0;
			setSprite( true );
			playAudio(m_strDoorAudio);
		}
	}
	
	void OnTriggerExit2D( Collider2D other )
	{
		if( m_strCurTag == other.tag )
		{
			m_bStartCounter = false;
			setSprite( false );
		}
	}
	
	void setSprite( bool bOpen )
	{
		if( m_SpriteRenderer != null && m_OpenSprite != null && m_CloseSprite != null )
			m_SpriteRenderer.sprite = bOpen ? m_OpenSprite : m_CloseSprite;
	}
}
