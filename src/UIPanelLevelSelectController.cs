/*
 * Lets the player browse the current level list with buttons or the horizontal axis, then load the
 * chosen level. The controller keeps the selected index while the view slides its scroll content
 * one cell per step. The index changes only when the view accepts a slide, so the two stay in
 * step. Start fills the view from the config's level list and offsets it to the game's current
 * level index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class UIPanelLevelSelectController : UIBaseController
{
    private UIPanelLevelSelectView m_view;
    private int m_iCurIndex;
    private List<LevelInfo> m_LevelList;
    private int m_iLevelListCnt;
    private bool m_bKeyReady = true;

    void Start()
    {
        m_LevelList = T_ConfigMgr.Instance.getCurLevelListInfos();
        m_iCurIndex = T_GameMgr.Instance.getCurLevelIndex();
        m_iLevelListCnt = m_LevelList.Count;
        m_view = (UIPanelLevelSelectView)m_viewer;
        if (m_view != null)
        {
            m_view.Init(ref m_LevelList);
            m_view.initRect(m_iCurIndex);
            UpdatePage();
        }
    }

    void Update()
    {
        // Buttons act on the frame they are pressed, and each returns early, so the analog axis
        // below is read only when no button fired.
        if (CrossPlatformInputManager.GetButtonDown("Submit"))
        {
            OnSelectLevel();
            m_bKeyReady = true;
            return;
        }

        if (CrossPlatformInputManager.GetButtonDown("Left"))
        {
            SelectOptionByMoveType(eSelectMoveType.E_MOVE_LEFT);
            m_bKeyReady = true;
            return;
        }

        if (CrossPlatformInputManager.GetButtonDown("Right"))
        {
            SelectOptionByMoveType(eSelectMoveType.E_MOVE_RIGHT);
            m_bKeyReady = true;
            return;
        }

        var axis = CrossPlatformInputManager.GetAxis("Horizontal");
        // Past the 0.2 dead zone the stick moves one step, then m_bKeyReady stays false until the
        // axis returns inside the dead zone. Holding the stick right at 0.8 therefore moves one
        // level, not one per frame.
        if (Mathf.Sign(axis) > 0 && Mathf.Abs(axis) > 0.2f)
        {
            if (m_bKeyReady)
            {
                SelectOptionByMoveType(eSelectMoveType.E_MOVE_RIGHT);
                m_bKeyReady = false;
            }
            return;
        }

        if (Mathf.Sign(axis) < 0 && Mathf.Abs(axis) > 0.2f)
        {
            if (m_bKeyReady)
            {
                SelectOptionByMoveType(eSelectMoveType.E_MOVE_LEFT);
                m_bKeyReady = false;
            }
            return;
        }

        m_bKeyReady = true;
    }

    private void SelectOptionByMoveType(eSelectMoveType type)
    {
        int sign = type == eSelectMoveType.E_MOVE_LEFT ? -1 : 1;

        // A left move at index 0 and a right move at the last index are ignored.
        if (m_iCurIndex + sign >= 0 && m_iCurIndex + sign < m_LevelList.Count)
        {
            // Content moves opposite to the index: stepping right to the next level slides the
            // content left by one cell. If a slide is still running, moveRect returns false and
            // the index, page label and sound are left unchanged.
            if (m_view.moveRect(-1 * sign))
            {
                m_iCurIndex += sign;
                UpdatePage();
                T_SoundMgr.Instance.playSoundEventByName("Play_ui_tab");
            }
        }
    }

    private void OnSelectLevel()
    {
        T_SoundMgr.Instance.playSoundEventByName("Play_ui_select");
        T_UIMgr.Instance.CloseAllPanel();
        // All panels are closed before the level at the current index is looked up and loaded.
        var id = T_ConfigMgr.Instance.GetLevelIDByIndex(m_iCurIndex);
        T_LevelMgr.Instance.LoadLevelByID(id);
    }

    private void UpdatePage()
    {
        if (m_view != null)
        {
            // The page label is 1-based: index 2 in a list of 5 shows "3/5".
            m_view.setPage((m_iCurIndex + 1) + "/" + m_iLevelListCnt);
        }
    }
}
