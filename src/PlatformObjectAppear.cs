/*
 * Keeps the sprite hidden and the animation stopped until the first collision with a role, then
 * shows the sprite and plays the default animation; m_bPlayedMovie stops this from happening
 * again.
 */
using UnityEngine;

public class PlatformObjectAppear : MonoBehaviour {
	private Animation m_Anim;
	private SpriteRenderer  m_Sprite;
	private bool m_bPlayedMovie;
	
	// Use this for initialization
	void Start () {
		m_Anim = this.GetComponent<Animation>();
		m_Sprite = this.GetComponent<SpriteRenderer>();
		m_Sprite.enabled = false;
		m_bPlayedMovie = false;
		m_Anim.Stop();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter2D(Collision2D other)
	{
		if( T_UtilityMgr.isRole(other.gameObject.tag) && !m_bPlayedMovie)
		{
			m_Sprite.enabled = true;
			m_bPlayedMovie = true;
			m_Anim.Play();
		}
	}
} 
