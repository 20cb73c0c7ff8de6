/*
 * Plays the credits entries in m_aCreditsIDs one after another, moving on at each
 * EVENT_SPECIAL_THANKS_END. When the list runs out, it shows the closet, which Start hid. Start
 * also reports the level clearance to the achievement manager. The listener is added in Start and
 * removed in OnDestroy.
 */
using UnityEngine;

// 触发场景1.1-0结束第二关，播放特别感谢，播放完成后触发衣柜挡住镜子的动画
public class Lv11000Controller : SMComponent {

    public int[] m_aCreditsIDs;

    public Transform m_closet;

    /// <summary>
    /// Index of the credits entry now playing; it only ever increases.
    /// </summary>
    private int m_iCurCreditsIndex;

	// Use this for initialization
	void Start () {
        Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_SPECIAL_THANKS_END, gameObject,  "onSpecialThansEnd");

        if(m_closet != null)
        {
            m_closet.gameObject.SetActive(false);
        }

        playSpecitalThanks();

        checkAchievement();
    }

    void onSpecialThansEnd(TriggerEvent evt)
    {
        m_iCurCreditsIndex++;
        playSpecitalThanks();
    }

    void playSpecitalThanks()
    {
        // Example with 2 IDs: Start plays index 0, the first end event plays 1, the second end
        // event reaches 2 and shows the closet. An empty array shows the closet at once.
        if(m_aCreditsIDs.Length > m_iCurCreditsIndex)
        {
            Singleton<T_LevelMgr>.Instance.PlaySpecialThanksByID(m_aCreditsIDs[m_iCurCreditsIndex]);
        }
        else
        {
            triggerCreditsEnded();
        }
    }

    void triggerCreditsEnded()
    {
        if (m_closet != null)
        {
            m_closet.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDestroy()
    {
        // The implicit Unity bool check skips removal when the event manager is gone or already
        // destroyed.
        if(Singleton<T_EventMgr>.Instance)
        {
            Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_SPECIAL_THANKS_END, gameObject);
        }
    }

    // 通关检测成就
    void checkAchievement()
    {
        Singleton<T_AchievementMgr>.Instance.onLevelClearance();
    }
}
