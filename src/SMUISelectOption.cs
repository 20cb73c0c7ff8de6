/*
 * Shows one option's selection state through scale and CanvasGroup alpha: selected is 1.2x size at
 * full alpha, unselected is normal size at half alpha.
 */
using UnityEngine;

public class SMUISelectOption : SMUIComponent 
{
    // 上次的状态
    private bool m_bLastState;

    private CanvasGroup m_group;

    /// <summary>
    /// Until init finds a CanvasGroup, setAlpha does nothing and only the scale changes.
    /// </summary>
    public void init()
    {
        m_group = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Skips a repeated state, while setSelected always reapplies the visuals.
    /// </summary>
    public void switchSelected(bool bState)
    {
        // 状态相同的情况下直接退出
        if (m_bLastState == bState)
        {
            return;
        }

        setSelected(bState);
    }

    public void setSelected(bool bState)
    {
        // 重置上次状态
        m_bLastState = bState;

        // 更新状态
        if (bState)
        {
            transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            setAlpha(1f);
        }
        else
        {
            transform.localScale = Vector3.one;
            setAlpha(0.5f);
        }
    }


    private void setAlpha(float value)
    {
        if (m_group != null)
        {
            m_group.alpha = value;
        }
    }
}
