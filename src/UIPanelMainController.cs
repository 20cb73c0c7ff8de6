/*
 * Handles the main menu's horizontal option row. Button presses and the horizontal axis move a
 * selection index, the view highlights the matching toggle, and Submit runs the action for that
 * index. The index starts at 0, the same toggle the view marks as selected on Start.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class UIPanelMainController : UIBaseController
{
    private UIPanelMainView m_view;
    private int m_iCurIndex;
    private bool m_bKeyReady = true;

    void Start()
    {
        m_view = (UIPanelMainView) m_viewer;
        if (m_view != null)
        {
            m_view.setTips(T_LevelMgr.Instance.GetCurLevelTips());
        }
        m_iCurIndex = 0;
    }
	
    // Update is called once per frame
    void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("Submit"))
        {
            onConfirmSelect();
            m_bKeyReady = true;
            return;
        }

        if (CrossPlatformInputManager.GetButtonDown("Left"))
        {
            ChooseOptionByIndex(m_iCurIndex - 1);
            m_bKeyReady = true;
            return;
        }

        if (CrossPlatformInputManager.GetButtonDown("Right"))
        {
            ChooseOptionByIndex(m_iCurIndex + 1);
            m_bKeyReady = true;
            return;
        }

        var axis = CrossPlatformInputManager.GetAxis("Horizontal");
        // Logs on every frame while the axis is positive.
        if (axis > 0)
        {
            Debug.logger.Log("move:" + axis);
        }
        // Uses the same one-step-per-push rule as the level select: after a step, the stick must
        // come back within 0.2 before it can move again.
        if (Mathf.Sign(axis) > 0 && Mathf.Abs(axis) > 0.2f)
        {
            if (m_bKeyReady)
            {
                ChooseOptionByIndex(m_iCurIndex + 1);
                m_bKeyReady = false;
            }
            return;
        }

        if (Mathf.Sign(axis) < 0 && Mathf.Abs(axis) > 0.2f)
        {
            if (m_bKeyReady)
            {
                ChooseOptionByIndex(m_iCurIndex - 1);
                m_bKeyReady = false;
            }
            return;
        }

        m_bKeyReady = true;
    }



    private void ChooseOptionByIndex(int index)
    {
        // Requests for the current index, a negative index or one past the last toggle do nothing,
        // so no sound plays at the ends of the row.
        if (m_iCurIndex == index || index < 0 || (m_view != null && index >= m_view.getToggleCnt()))
        {
            return;
        }
        setOptionByIndex(index);
        T_SoundMgr.Instance.playSoundEventByName("Play_ui_option");
    }

    private void setOptionByIndex(int index)
    {
        if (m_view != null)
        {
            // The index changes only when the view accepted the new selection.
            if (m_view.chooseOptionByIndex(index))
            {
                m_iCurIndex = index;
            }
        }
    }

    public void onConfirmSelect()
    {
        T_SoundMgr.Instance.playSoundEventByName("Play_ui_select");
        // The index is cast straight to eOptionType, so toggle i runs the action of enum value i.
        // An index with no matching case does nothing beyond playing the sound.
        var type = (eOptionType)m_iCurIndex;
        switch (type)
        {
            case eOptionType.E_OPTION_TYPE_CONTINUE:
                // Continue closes this panel and passes false to both the game-state and
                // player-input setters.
                T_UIMgr.Instance.ClosePanel("PanelMain");
                T_GameMgr.Instance.SetGameState(false);
                T_LevelMgr.Instance.SetPlayerInputState(false);
                break;
            case eOptionType.E_OPTION_TYPE_SELECT:
                // The level-select panel replaces this one.
                T_UIMgr.Instance.ClosePanel("PanelMain");
                T_UIMgr.Instance.ShowPanel("PanelLevelSelect");
                break;
            case eOptionType.E_OPTION_TYPE_EXIT:
                T_GameMgr.Instance.ExitGame();
                break;
			default: 
			break;
        }
    }
}
