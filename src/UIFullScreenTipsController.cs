/*
 * Shows a timed full-screen message. SetFullScreenTips subscribes to the view on first use, passes
 * the text with the stay and fade times, and mutes sound events. When the view's fade ends,
 * OnFadeFinished calls SetPlayerInputState(false), closes the FullScreenTips panel and re-enables
 * sound events.
 */
using UnityEngine;

public class UIFullScreenTipsController : UIBaseController 
{
    // 使用此界面时用来刷新此界面的Controller
    private UIFullScreenTipsView m_TV;


    // 当前显示时间
    private float m_fCurTime;


    // 整个效果的渐变到0所需要的时间
    public float m_fFadeTime = .5f;
    // 整个效果渐变之前，停留的时间
    public float m_fStayTime = 3f;

    public void SetFullScreenTips(string content)
    {
        if (m_TV == null)
        {
            m_TV = m_viewer as UIFullScreenTipsView;
            m_TV.FadeFinishedMsg += OnFadeFinished;
        }
        m_TV.setText(content, m_fStayTime, m_fFadeTime);

        T_SoundMgr.Instance.setSoundEventEnable(false);
    }

    public void OnFadeFinished()
    {
        // 解禁hero
        T_LevelMgr.Instance.SetPlayerInputState(false);

        // 关闭
        T_UIMgr.Instance.ClosePanel("FullScreenTips");

        T_SoundMgr.Instance.setSoundEventEnable(true);
    }

    void onDestroy()
    {
        m_TV.FadeFinishedMsg -= OnFadeFinished;
    }
}
