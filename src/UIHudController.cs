/*
 * Forwards HUD updates from game code to a UIHudView, building display strings where needed. The
 * view reference is cast only in initLightUIState, so every other method does nothing until that
 * has been called. The achievement and thanks methods resolve IDs through T_ConfigMgr lookups
 * before forwarding.
 */
using UnityEngine;

public class UIHudController : UIBaseController 
{
    private UIHudView m_HV;
    public void initLightUIState(bool bLightUI, bool bLightBar) 
    {
        if (m_HV == null)
        {
            m_HV = m_viewer as UIHudView;
        }

        if (m_HV != null)
        {
            m_HV.InitLightUIState(bLightUI, bLightBar);
        }
    }

    public void UpdateStarBar(int per) 
    {
        if (m_HV != null)
        {
            m_HV.UpdateStarBar(per);
        }
    }

    public void UpdateMaskRate(int rate) 
    {
        if (m_HV != null)
        {
            m_HV.UpdateMaskRate(rate);
        }
    }

    public void UpdateDeathCnt(int count) 
    {
        if (m_HV != null)
        {
            m_HV.UpdateDeathCnt(count);
        }
    }

    public void PlayScreenFadeToShow()
    {
        if (m_HV != null)
        {
            m_HV.PlayScreenFadeToShow();
        }
    }

    public void PlayerScreenFadeToHide()
    {
        if (m_HV != null)
        {
            m_HV.PlayScreenFadeToHide();
        }
    }

    // 此方法处理的是Story模式下面的Hud界面显示
    public void UpdateLightUI(int cur, int max) 
    {
        if (m_HV != null)
        {
            // Formats progress as current/max, so 3 and 10 become "3/10".
            m_HV.UpdateLightUI(cur + "/" + max);
        }
    }

    public void UpdateTitleTxt(string txt) 
    {
        if (m_HV != null)
        {
            m_HV.UpdateTips(txt);
        }
    }

    // 播放成就解锁
    public void PlayAchievementByID(int id) 
    {
        // 让Story界面位于最下方
        this.transform.SetSiblingIndex(10);

        if (m_HV != null)
        {
            AchievementInfo info = new AchievementInfo();
            if (T_ConfigMgr.Instance.GetAchievementByID(id, out info))
            {
                string name = string.Empty;
                // 拿到此ID的成就Name和Desc,只有成功时才更新
                string desc = string.Empty;
                if (T_ConfigMgr.Instance.GetLocalizedWordsByID(info.DisplayNameID, out name) &&
                       T_ConfigMgr.Instance.GetLocalizedWordsByID(info.DisplayDescID, out desc))
                {
                    // Each "/param" in the description is replaced by the achievement's Value, so
                    // "Collect /param stars" with Value 5 becomes "Collect 5 stars"; the popup is
                    // given 3 seconds.
                    string str = desc.Replace("/param", info.Value.ToString());
                    m_HV.PlayAchievement(name, str, 3.0f);
                }
            }
        }
    }

    // 播放“感谢”
    public void PlaySpecialThanksByID(int id) 
    {
        if (m_HV != null)
        {
            // 拿到此ID的名字
            string name = string.Empty;
            if (T_ConfigMgr.Instance.GetLocalizedWordsByID(id, out name))
            {
                m_HV.PlaySpecialThanks(name);
            }

        }
    }

    /// <summary>
    /// Reports false when no view is bound.
    /// </summary>
    public bool IsPlayingAchievement()
    {
        if (m_HV != null)
        {
            return m_HV.IsPlayingAchievement();
        }
        return false;
    }
}
