/*
 * Puts the player into the sitting state when the level starts, if a player instance exists.
 */
using UnityEngine;

// 进入关卡后主角处于静坐状态
public class Lv10000Controller : SMComponent {

    private PlayerControllerBase m_playerController;

	// Use this for initialization
	void Start () {
        if (T_LevelMgr.m_playerInst != null)
        {
            m_playerController = T_LevelMgr.m_playerInst.GetComponent<PlayerControllerBase>();
            m_playerController.setSitState(true);
        }
	}
}
