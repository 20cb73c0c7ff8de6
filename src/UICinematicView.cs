/*
 * Plays a cinematic overlay: two bars slide from their resting positions and back, and one caption
 * fades in, holds, and later fades out. Each motion reports its end through an event, so callers
 * can order steps from those events. OnEnter must run first: it finds the caption Text, makes it
 * transparent and records the bars' resting positions, which every later slide is aimed from.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Drives the letterbox bars and a single caption; the text fade and the bar slide are separate
/// state machines in Update, timed by m_curTime and m_curEdgeTime.
/// </summary>
public class UICinematicView : UIBaseView
{
    // 上下黑边
    public RectTransform m_UpEdge;
    public RectTransform m_DownEdge;

    private Text m_txt;

    //当前的颜色
    private Color m_curColor;
    //目标颜色
    private Color m_targetColor;
    //是否开启过程
    private bool m_bGradient;

    //是否在等待
    private bool m_bWaiting;

    // 上下黑边移动状态
    private bool m_bEdgeMoving;
    
    /// <summary>
    /// Both timers are reset to 0 whenever their motion starts.
    /// </summary>
    private float m_curTime;
    private float m_curEdgeTime;
    //停留时间
    private float m_curStayTime;
    //渐变方向，显示或是隐藏
    private bool m_bShow;

    // 上下黑边场景初始位置
    private Vector2 m_UpEdgeInitPos;
    /// <summary>
    /// Resting positions from OnEnter; show targets are offsets from these, and hide targets are
    /// these exactly.
    /// </summary>
    private Vector2 m_DownEdgeInitPos;

    // 上下黑边开始位置
    private Vector2 m_UpEdgeStartPos;
    /// <summary>
    /// Taken from the bars' live positions, so a slide begun mid-motion continues from where the
    /// bars are.
    /// </summary>
    private Vector2 m_DownEdgeStartPos;

    // 上下黑边目标位置
    private Vector2 m_UpEdgeTargetPos;
    private Vector2 m_DownEdgeTargetPos;


    public delegate void OnGradientEndDelegate();

    // 文字渐变结束时的通知
    public event OnGradientEndDelegate gradientShowMsg;
    /// <summary>
    /// gradientShowMsg fires when a shown caption's hold time runs out; gradientHideMsg fires once
    /// a hidden caption reaches zero alpha.
    /// </summary>
    public event OnGradientEndDelegate gradientHideMsg;

    // 上下黑边移动，通知播放器播放/停止动画
    public event OnGradientEndDelegate edgeShowMsg;
    /// <summary>
    /// edgeShowMsg fires after the bars reach their offset positions; edgeHideMsg fires after they
    /// return to rest.
    /// </summary>
    public event OnGradientEndDelegate edgeHideMsg;



    // 移动距离
    public float m_fEdgeMoveDis = 200f;
    // 速度
    public float m_fSpeed = 2;
    // 停留时间
    public float m_fStayTime = 2;
    // 上下黑边移出/移入动画时间
    public float m_fEdgeMovingTime = 0.5f;




    public override void OnEnter(UIBaseContext context)
    {
        base.OnEnter(context);

        m_txt = gameObject.GetComponentInChildren<Text>();
        // 将其设置为完全透明
        setTextAlpha(0);

        // 记录上下黑边初始化位置
        if (m_UpEdge != null)
        {
            m_UpEdgeInitPos = m_UpEdge.anchoredPosition;
        }
        if (m_DownEdge != null)
        {
            m_DownEdgeInitPos = m_DownEdge.anchoredPosition;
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

    // 显示电影效果
    public void showCinematic() 
    {
        // Starts at the live position and aims at rest offset by m_fEdgeMoveDis: an up bar resting
        // at y=300 ends at y=100 with the default 200, and the down bar moves up by the same
        // amount.
        m_UpEdgeStartPos = m_UpEdge.anchoredPosition;
        m_DownEdgeStartPos = m_DownEdge.anchoredPosition;

        m_UpEdgeTargetPos = new Vector2(m_UpEdgeInitPos.x, m_UpEdgeInitPos.y - m_fEdgeMoveDis);
        m_DownEdgeTargetPos = new Vector2(m_DownEdgeInitPos.x, m_DownEdgeInitPos.y + m_fEdgeMoveDis);
        m_bEdgeMoving = true;
        m_curEdgeTime = 0;

    }

    // 隐藏电影效果
    public void HiddenCinematic() 
    {
        m_UpEdgeStartPos = m_UpEdge.anchoredPosition;
        m_DownEdgeStartPos = m_DownEdge.anchoredPosition;

        // Targeting the exact rest positions is what Update's distance test recognises as hiding.
        m_UpEdgeTargetPos = m_UpEdgeInitPos;
        m_DownEdgeTargetPos = m_DownEdgeInitPos;
        m_bEdgeMoving = true;
        m_curEdgeTime = 0;
    }

    // 显示文字
    public void showText(int id) 
    {
        string text = string.Empty;

        // On a failed lookup, the caption and its fade state stay untouched.
        if (Singleton<T_ConfigMgr>.Instance.GetLocalizedWordsByID(id, out text))
        {
            m_txt.text = text;

            // 将其设置为完全不透明
            startToGradient(true);
        }
    }

    // 隐藏文字
    public void HiddenText() 
    {
        startToGradient(false);
    }

    // 设置文字透明度
    public void setTextAlpha(float alpha) 
    {
        // Relies on m_txt having been found in OnEnter.
        Color c = m_txt.color;
        c.a = alpha;
        m_txt.color = c;
    }

    //开始渐变过程
    public void startToGradient(bool bShow) 
    {
        // Fades start from the current colour, so reversing mid-fade continues from the present
        // alpha instead of jumping.
        m_curColor = m_txt.color;
        m_bShow = bShow;
        float targetAlpha = m_bShow ? 1.0f : 0.0f;
        m_targetColor = new Color(m_curColor.r, m_curColor.g, m_curColor.b, targetAlpha);
        m_curTime = 0;
        m_bGradient = true;
        m_bWaiting = false;
        // Only showing gets a hold period; hiding finishes right after its fade.
        m_curStayTime = bShow ? m_fStayTime : 0;
    }

    void Update()
    {
        // 处理文字部分
        if (m_bGradient)
        {

            m_curTime += Time.deltaTime;
            Color prevColor = m_txt.color;
            // The factor is elapsed time times m_fSpeed, so a full fade takes 1/m_fSpeed seconds:
            // 0.5 s at the default speed of 2.
            m_txt.color = Color.Lerp(m_curColor, m_targetColor, m_curTime * m_fSpeed);
            // Tests the alpha from before this frame's lerp, so the fade ends one frame after
            // reaching the target. The && operator binds tighter than ||, so this reads as (hiding
            // and transparent) or (showing and opaque).
            if (!m_bShow && prevColor.a <= 0 || m_bShow && prevColor.a >= 1.0f)
            {
                m_bGradient = false;

                // 设为精确值
                prevColor.a = prevColor.a <= 0 ? 0 : 1.0f;
                m_txt.color = prevColor;

                // 更换动作
                if (m_curStayTime > 0)
                {
                    m_bWaiting = true;
                }
                else
                {
                    gradientHideMsg();
                }
            }
        }
        else if (m_bWaiting)
        {
            // Counts down the hold (2 s by default), then raises gradientShowMsg. The caption
            // stays visible until HiddenText is called.
            m_curStayTime -= Time.deltaTime;
            if (m_curStayTime <= 0)
            {
                m_bWaiting = false;
                gradientShowMsg();
            }
        }

        // 处理上下边
        if (m_bEdgeMoving && m_UpEdge != null && m_DownEdge != null)
        {
            m_curEdgeTime += Time.deltaTime;
            // Linear slide with factor elapsed/m_fEdgeMovingTime: with 0.5 s, a bar is halfway at
            // 0.25 s. Vector2.Lerp clamps the factor at 1.
            m_UpEdge.anchoredPosition = Vector2.Lerp(m_UpEdgeStartPos, m_UpEdgeTargetPos, m_curEdgeTime / m_fEdgeMovingTime);
            m_DownEdge.anchoredPosition = Vector2.Lerp(m_DownEdgeStartPos, m_DownEdgeTargetPos, m_curEdgeTime / m_fEdgeMovingTime);

            if (m_curEdgeTime >= m_fEdgeMovingTime)
            {
                
                // 设为精确值
                m_UpEdge.anchoredPosition = m_UpEdgeTargetPos;
                m_DownEdge.anchoredPosition = m_DownEdgeTargetPos;

                m_bEdgeMoving = false;
                // 如果两个位置相隔的距离小于0.01f,则认为此时需要播放动画
                if (Vector2.Distance(m_UpEdgeInitPos, m_UpEdgeTargetPos) < 0.01f)
                {
                    edgeHideMsg();
                }
                else
                {
                    edgeShowMsg();
                }
                
            }
        }
    }



}
