/*
 * Shows a message over an image, holds it for a given time, then fades both to transparent and
 * raises FadeFinishedMsg. OnEnter records the original colours of the first child Text and Image,
 * and every fade starts from these. setText sets the timings and restarts the hold timer, and
 * Update moves from holding to fading.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFullScreenTipsView : UIBaseView 
{

    public delegate void OnFadeFinishedDelegate();

    public event OnFadeFinishedDelegate FadeFinishedMsg;

    private Text m_Text;
    private Image m_Image;


    // 整个效果消失所需要的时间
    private float m_fFadeTime;

    // 是否开始渐隐
    private bool m_bStartFading;
    // 当前时间
    private float m_curTime;


    // 图片的原始Color
    private Color m_oriImageColor;
    // 文字的原始Color
    private Color m_oriTextColor;

    // 需要停留的时间
    private float m_fStayTime;

    public override void OnEnter(UIBaseContext context)
    {
        base.OnEnter(context);

        m_Text = transform.GetComponentInChildren<Text>();
        m_Image = transform.GetComponentInChildren<Image>();

        // Keeping the original colours makes each fade run from the authored alpha rather than an
        // already faded one.
        if (m_Text != null)
        {
            m_oriTextColor = m_Text.color;
        }
        if (m_Image != null)
        {
            m_oriImageColor = m_Image.color;
        }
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


    public void StartToFade()
    {
        m_bStartFading = true;
        m_curTime = Time.realtimeSinceStartup;
    }


    public void setText(string content, float stayTime, float fadeTime)
    {
        if (m_Text != null)
        {
            m_Text.text = content;
        }
        m_fStayTime = stayTime;
        m_fFadeTime = fadeTime;
        // Clearing the flag and re-stamping m_curTime lets a new message restart the hold, even in
        // the middle of a fade.
        m_bStartFading = false;

        m_curTime = Time.realtimeSinceStartup;
    }


    void Update()
    {
        if (m_bStartFading)
        {
            // Both colours keep their RGB and lerp only alpha, with factor elapsed/m_fFadeTime:
            // 0.25 s into a 0.5 s fade leaves half the original alpha.
            m_Image.color = Color.Lerp(m_oriImageColor, new Color(m_oriImageColor.r, m_oriImageColor.g, m_oriImageColor.b, 0),
                (Time.realtimeSinceStartup - m_curTime) * (1.0f/m_fFadeTime));

            m_Text.color = Color.Lerp(m_oriTextColor, new Color(m_oriTextColor.r, m_oriTextColor.g, m_oriTextColor.b, 0), 
                (Time.realtimeSinceStartup - m_curTime) * (1.0f / m_fFadeTime));

            // 消失动画播放完成
            if (Time.realtimeSinceStartup - m_curTime >= m_fFadeTime)
            {
                m_bStartFading = false;
                
                // 调用回调方法
                if (FadeFinishedMsg != null)
                {
                    FadeFinishedMsg();
                }
            }
        }
        else
        {
            // In the hold phase m_curTime marks when setText ran. Once m_fStayTime passes,
            // StartToFade re-stamps it as the fade start.
            if (Time.realtimeSinceStartup - m_curTime >= m_fStayTime)
            {
                StartToFade();
            }
        }
    }
}
