/*
 * Displays the drama panel's title and content. On request it fades its CanvasGroup from opaque to
 * transparent over m_fFadeTime real-time seconds, then raises FadeFinishedMsg. OnEnter gathers the
 * CanvasGroup and a scene object named TipsText, which starts hidden and is toggled by
 * setTipsState.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIFullScreenDramaView : UIBaseView 
{
    public delegate void OnFadeFinishedDelegate();

    public event OnFadeFinishedDelegate FadeFinishedMsg;

    public Text m_TitleTxt;
    public Text m_ContentTxt;

    // 进入/离开该界面所消耗的渐变时间
    public float m_fFadeTime = 1.0f;

    private CanvasGroup m_group;

    // 开始渐变时间
    private float m_fStartFadeTime;

    // 正在渐变
    private bool m_bStartFading;

    // 提示文本
    private GameObject m_TipsTxt;

    public override void OnEnter(UIBaseContext context)
    {
        base.OnEnter(context);

        m_group = GetComponent<CanvasGroup>();

        // GameObject.Find searches the scene for an active object with this name; if none is
        // found, setTipsState does nothing.
        m_TipsTxt = GameObject.Find("TipsText");

        setTipsState(false);
    }

    public override void OnExit(UIBaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(UIBaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(UIBaseContext context)
    {
        base.OnResume(context);
    }


    public void setContent(string title, string content)
    {
        if (m_TitleTxt != null)
        {
            m_TitleTxt.text = title;
        }

        if (m_ContentTxt != null)
        {
            m_ContentTxt.text = content;
        }
    }


    public void setTipsState(bool bState)
    {
        if (m_TipsTxt != null)
        {
            m_TipsTxt.SetActive(bState);
        }
    }

    public void StartToFade()
    {
        // Calls made during a fade are ignored, so further key presses never restart the fade
        // time.
        if (!m_bStartFading)
        {
            m_bStartFading = true;
            m_fStartFadeTime = Time.realtimeSinceStartup;
        }
    }

    void Update()
    {
        // 正在渐变
        if (m_bStartFading)
        {
            // Progress is elapsed time divided by m_fFadeTime: with 1 s, 0.4 s elapsed gives alpha
            // 0.6. Mathf.Lerp clamps, so later frames hold at 0.
            float newAlpha = Mathf.Lerp(1.0f, 0.0f, (Time.realtimeSinceStartup - m_fStartFadeTime) * (1.0f / m_fFadeTime));
            if (m_group != null)
            {
                m_group.alpha = newAlpha;
            }

            // Clearing the flag first makes the completion event fire once per fade.
            if (Time.realtimeSinceStartup - m_fStartFadeTime >= m_fFadeTime)
            {
                m_bStartFading = false;
                if (FadeFinishedMsg != null)
                {
                    FadeFinishedMsg();
                }
            }
        }
    }
}
