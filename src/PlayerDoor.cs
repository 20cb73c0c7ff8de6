/*
 * Shows a door as open while a collider tagged TagName is inside its trigger: entering reports
 * E_PLAYER_ENTER_DOOR to the level manager, swaps to the open sprite and plays a sound, and
 * leaving reports E_PLAYER_EXIT_DOOR and restores the closed sprite.
 */
using UnityEngine;

public class PlayerDoor : SMComponent
{
	public Sprite m_OpenSprite;
	public string TagName = "Player";
	
	private Transform m_activeEffect;
	private Sprite m_CloseSprite;
	private SpriteRenderer m_SpriteRenderer;
	
	private string m_strDefaultAudio = "Play_sfx_door"; 
	
	void Start()
	{
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
		if( m_SpriteRenderer != null )
		{
			// The sprite shown at start is kept as the closed sprite that setSprite(false)
			// restores.
			m_CloseSprite = m_SpriteRenderer.sprite;
		}
		m_activeEffect = this.transform.FindChild( "active" );
		if( m_activeEffect != null )
		{
			m_activeEffect.gameObject.SetActive( false );
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnTriggerEnter2D( Collider2D other )
	{
		if( other.tag == TagName )
		{
			Singleton<T_LevelMgr>.Instance.UpdatePlayerStateByTag( TagName, T_LevelMgr.ePlayerWinState.E_PLAYER_ENTER_DOOR );
			setSprite( true );
			
			// An empty m_strAudio falls back to the door's default sound.
			string strSound = m_strAudio == string.Empty ? m_strDefaultAudio : m_strAudio;
			playAudio( strSound );
		}
	}
	
	void OnTriggerExit2D( Collider2D other )
	{
		if( other.tag == TagName )
		{
			Singleton<T_LevelMgr>.Instance.UpdatePlayerStateByTag( TagName, T_LevelMgr.ePlayerWinState.E_PLAYER_EXIT_DOOR );
			setSprite( false );
		}
	}
	
	void setSprite( bool bOpen )
	{
		// Without the renderer or either sprite the swap is skipped.
		if( m_SpriteRenderer != null && m_OpenSprite != null && m_CloseSprite != null )
			m_SpriteRenderer.sprite = bOpen ? m_OpenSprite : m_CloseSprite;
	}
}
