/*
 * Shows a key-prompt tip above this object while a collider is inside its 2D trigger, keeps the
 * tip on the object each frame, and on the "Trigger" button plays the next dialogue section of
 * m_iWordsID through T_UIMgr. Start finds the world camera (the follow camera, or else an object
 * named "MainCamera") and the UI camera, and opens the "Tips" panel. A tip is created on enter
 * only when the panel and both cameras exist, and it is removed on exit. The section index moves
 * forward only after a section is shown.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

// 靠近时显示按键提示，按键后播放对应的剧情对话段落
public class LevelTriggerObjByKey : MonoBehaviour {

    public string m_strTips;
    public float m_fOffsetY;
    public int m_iWordsID;
    public int[] m_aWordsSections;

    /// <summary>
    /// Panel returned by ShowPanel("Tips"); it creates and removes the tip objects.
    /// </summary>
    private UITipsController m_contrller;
    /// <summary>
    /// Tip currently on screen; non-null means a collider is inside, and it gates all the work in
    /// Update.
    /// </summary>
    private GameObject m_tip;
    private Camera m_camera;
    private Camera m_uiCamera;
    /// <summary>
    /// Index into m_aWordsSections of the section the next press tries; after a success it is
    /// clamped to the last index.
    /// </summary>
    private int m_iCurSectionIndex;
    private int m_iSectionLen;

	// Use this for initialization
	void Start () {
        if (T_LevelMgr.m_cameraFollowInst != null)
        {
            m_camera = T_LevelMgr.m_cameraFollowInst.GetComponent<Camera>();
        }
        else
        {
            GameObject mainCamera = GameObject.Find("MainCamera");
            if (mainCamera != null)
            {
                m_camera = mainCamera.GetComponent<Camera>();
            }
        }

        if (T_LevelMgr.m_cameraUIInst != null)
        {
            m_uiCamera = T_LevelMgr.m_cameraUIInst.GetComponent<Camera>();
        }

        m_contrller = (UITipsController)Singleton<T_UIMgr>.Instance.ShowPanel("Tips");
        m_iCurSectionIndex = 0;
        // An empty array leaves the length at 0, so the "m_iCurSectionIndex < m_iSectionLen" test
        // in Update never passes and a key press plays nothing.
        m_iSectionLen = m_aWordsSections.Length;
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // Requiring m_tip == null stops a second collider that enters from creating a duplicate
        // tip.
        if (m_contrller != null && m_tip == null && m_camera != null && m_uiCamera != null)
        {
            Vector3 worldPos = transform.position;
            worldPos.y += m_fOffsetY;
            // Going from world to screen with the world camera, then from screen back to world
            // with the UI camera, places the tip over this object in UI space.
            Vector3 screenPos = m_camera.WorldToScreenPoint(worldPos);
            Vector3 uiPos = m_uiCamera.ScreenToWorldPoint(screenPos);
            uiPos.z = 0.0f;
            m_tip = m_contrller.addTips(m_strTips, uiPos);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (m_contrller != null && m_tip != null)
        {
            m_contrller.removeTips(m_tip);
            m_tip = null;
        }
    }

    // 提示跟随物体，按键播放剧情
    void Update()
    {
        if (m_tip != null && m_camera != null && m_uiCamera != null)
        {
            Vector3 worldPos = transform.position;
            worldPos.y += m_fOffsetY;
            Vector3 screenPos = m_camera.WorldToScreenPoint(worldPos);
            Vector3 uiPos = m_uiCamera.ScreenToWorldPoint(screenPos);
            // The same conversion is repeated every frame, so the tip follows the object if it or
            // the camera moves.
            m_tip.transform.position = uiPos;

            if (CrossPlatformInputManager.GetButtonDown("Trigger") && m_iCurSectionIndex < m_iSectionLen)
            {
                if (Singleton<T_UIMgr>.Instance.IsCinematicCanPlay(m_iWordsID, m_aWordsSections[m_iCurSectionIndex]))
                {
                    if (Singleton<T_UIMgr>.Instance.ShowCinematicByID(m_iWordsID, m_aWordsSections[m_iCurSectionIndex], false))
                    {
                        m_iCurSectionIndex++;
                        // Example with 3 sections: presses play 0, 1 and 2, then the index would
                        // be 3 and is clamped to 2, so later presses try section 2 again.
                        if (m_iCurSectionIndex >= m_iSectionLen)
                        {
                            m_iCurSectionIndex = m_iSectionLen - 1;
                        }
                    }
                }
                else
                {
                    // When the current section can't play, the previous one is replayed, or
                    // section 0 at the start.
                    int prevIndex = m_iCurSectionIndex > 0 ? m_iCurSectionIndex - 1 : 0;
                    Singleton<T_UIMgr>.Instance.ShowCinematicByID(m_iWordsID, m_aWordsSections[prevIndex], false);
                }
            }
        }
    }
}
