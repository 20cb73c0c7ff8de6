/*
 * Runs a full-screen title-and-content panel. SetFullScreenDrama fills it from localized IDs,
 * mutes sound events and starts a real-time timer. After m_fMinShowTime seconds the view shows its
 * tip, and any key starts the view's fade. When the fade completes, OnFadeFinished calls
 * SetPlayerInputState(false), closes the FullScreenDrama panel and re-enables sound events.
 */
using UnityEngine;

public class UIFullScreenDramaController : UIBaseController 
{

    // 最小显示时间，在此之后按任意键退出
    public float m_fMinShowTime = 3.0f;


    // 使用此界面时用来刷新此界面
    private UIFullScreenDramaView m_View;
    private string m_strTitle;
    private string m_strContent;

    // 当前显示时间
    private float m_fCurShowTime;
    // 是否可以退出
    private bool m_bCanClose;



    public void SetFullScreenDrama(int titleID, int contentID)
    {
        // The view is fetched and subscribed only on first use, so repeated calls add no duplicate
        // handlers.
        if (m_View == null)
        {
            m_View = m_viewer as UIFullScreenDramaView;
            m_View.FadeFinishedMsg += OnFadeFinished;
        }

        // 填充标题
        if (T_ConfigMgr.Instance.GetLocalizedWordsByID(titleID, out m_strTitle) && 
            T_ConfigMgr.Instance.GetLocalizedWordsByID(contentID, out m_strContent))
        {
            m_View.setContent(m_strTitle, m_strContent);
        }

        // realtimeSinceStartup ignores Time.timeScale, so the timer keeps running while game time
        // is paused.
        m_fCurShowTime = Time.realtimeSinceStartup;
        m_bCanClose = false;

        T_SoundMgr.Instance.setSoundEventEnable(false);

    }

    public void OnFadeFinished() 
    {
        // 解禁hero
        T_LevelMgr.Instance.SetPlayerInputState(false);

        // 关闭
        T_UIMgr.Instance.ClosePanel("FullScreenDrama");

        T_SoundMgr.Instance.setSoundEventEnable(true);
    }

    void onDestroy() 
    {
        m_View.FadeFinishedMsg -= OnFadeFinished;
    }


    void Update() 
    {
        // 计时
        if (!m_bCanClose)
        {
            if (Time.realtimeSinceStartup - m_fCurShowTime >= m_fMinShowTime)
            {
                // 显示“按任意键继续”
                m_View.setTipsState(true);
                m_bCanClose = true;
                // Returning here means a key pressed on the frame the tip appears is not counted.
                return;
            }
        }

        // 渐隐退出
        if (Input.anyKeyDown && m_bCanClose && m_View != null)
        {
            m_View.StartToFade();
        }
    }

}
