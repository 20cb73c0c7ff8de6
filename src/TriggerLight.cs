/*
 * Lights a lamp while a role stands in its trigger, at once if m_bAutoOpen is set or otherwise
 * while the Trigger button is held. Unless m_iNeedItemID is 0, the item count must be enough.
 * Success swaps the sprite, turns on the child light, adds a light to the level UI and shows the
 * Effect child. The lamp is never switched off again.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class TriggerLight : MonoBehaviour {

	public Sprite			m_strLightOn;
	public int				m_iNeedItemID = 0;
	public int				m_iNeedItemCnt = 1;
	public bool				m_bAutoOpen = true;

	private SpriteRenderer 	m_renderer;
	private Light 			m_point;
	private Transform 		m_effect;
	private bool 			m_bTriggered;
	private bool			m_bIsKeyHoldOn;
	private bool			m_bInTrigger;
	
	void Start () {
		m_point = GetComponentInChildren<Light>();
		if(m_point) m_point.enabled = false;

		m_renderer = this.GetComponent<SpriteRenderer>();

		m_effect = transform.FindChild("Effect");
		if(m_effect != null){
			m_effect.gameObject.SetActive(false);
		}
	}
	
	void Update () {
		// Polling each frame lets a role that gets the item while standing inside light the lamp
		// without re-entering.
		if(m_bInTrigger && !m_bTriggered){
			if(m_bAutoOpen){
				OnTriggerLight();
			}else{
				m_bIsKeyHoldOn = CrossPlatformInputManager.GetButton("Trigger");
				if(m_bIsKeyHoldOn){
					OnTriggerLight();
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if(T_UtilityMgr.isRole(other.tag)){
			m_bInTrigger = true;
		}
	}

	void OnTriggerStay2D(Collider2D other){
		if(T_UtilityMgr.isRole(other.tag)){
			m_bInTrigger = true;
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if(T_UtilityMgr.isRole(other.tag)){
			m_bInTrigger = false;
		}
	}

	void OnTriggerLight() {
		if(m_iNeedItemID == 0 || Singleton<T_ItemMgr>.Instance.isItemEnough(m_iNeedItemID, m_iNeedItemCnt)){
			// The sprite swap, the light and the UI count need a child Light; the effect and the
			// triggered flag do not.
			if(m_point) {

				if(m_renderer != null && m_strLightOn != null){
					m_renderer.sprite = m_strLightOn;
				}

				m_point.enabled = true;

				Singleton<T_LevelMgr>.Instance.AddLightUI();
			}

			if(m_effect != null){
				m_effect.gameObject.SetActive(true);
			}
			// Set only once the requirement is met, so a failed attempt is retried every frame.
			m_bTriggered = true;
		}
	}
}
