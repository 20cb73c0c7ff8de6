/*
 * On an enter trigger it shows m_pic, activates the object and plays the default audio. On exit it
 * restores the starting sprite, or hides the object if it had no sprite at Start.
 */
using UnityEngine;

public class TriggerSwitchPic : SMComponent, ITriggerTarget {

	public Sprite			m_pic;

	private Sprite			m_initPic;
	private SpriteRenderer	m_renderer;

	// Use this for initialization
	void Start () {
		m_renderer = GetComponent<SpriteRenderer>();
		if(m_renderer != null){
			m_initPic = m_renderer.sprite;
		}
	}

	public void DoTrigger(GameObject obj = null, TriggerInfo value = null){}

	public void DoEnterTrigger(){
		if(m_pic != null && m_renderer != null){
			m_renderer.sprite = m_pic;
			gameObject.SetActive(true);

			playAudio(string.Empty);
		}
	}

	public void DoExitTrigger(){
		if(m_renderer != null){
			if(m_initPic != null) {
				m_renderer.sprite = m_initPic;
			}else {
				gameObject.SetActive(false);
			}
		}
	}
}
