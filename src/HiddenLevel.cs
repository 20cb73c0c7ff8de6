/*
 * Fades a sprite out while a role is inside the trigger and back in after it leaves. Each enter or
 * exit records the current colour as the start, picks target alpha 0 or 1 and restarts progress.
 * Update then lerps alpha from that start toward the target.
 */
using UnityEngine;

// 隐藏关卡
public class HiddenLevel : MonoBehaviour 
{
	private bool m_bInTrigger;

	private SpriteRenderer m_renderer;

	// 是否正在改变
	private bool m_bChanging;

	// 变化的速度
	public float m_fSpeed = 2.0f;

	private float m_fCurProgress;

	// 当前颜色
	private Color m_curColor;

	// 目标透明度
	private float m_fTargetAlpha;

	void Start () 
	{
		m_renderer = GetComponent<SpriteRenderer>();
		m_bInTrigger = false;
		m_curColor = m_renderer.color;
	}

	void Update ()
	{
		if (m_bChanging)
		{
			changeAlpha(!m_bInTrigger);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (T_UtilityMgr.isRole(other.gameObject.tag))
		{
			m_bChanging = true;
			m_bInTrigger = true;

			m_fCurProgress = 0.0f;

			m_fTargetAlpha = 0.0f;

			// Starting from the current colour lets a fade reverse partway through without a jump
			// in alpha.
			m_curColor = m_renderer.color;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (T_UtilityMgr.isRole(other.gameObject.tag))
		{
			m_bChanging = true;
			m_bInTrigger = false;

			m_fCurProgress = 0.0f;
			
			m_fTargetAlpha = 1.0f;

			m_curColor = m_renderer.color;
		}
	}

	private void changeAlpha(bool bShow)
	{
		if (m_renderer != null)
		{
			// With m_fSpeed 2 a full fade takes about half a second; progress is clamped to 1, and
			// the frame that reaches it ends the change.
			m_fCurProgress += Time.deltaTime * m_fSpeed;

			if (m_fCurProgress > 1.0f)
			{
				m_fCurProgress = 1.0f;
				m_bChanging = false;
			}

			m_renderer.color = new Color(m_curColor.r, m_curColor.g, m_curColor.b, Mathf.Lerp(m_curColor.a, m_fTargetAlpha, m_fCurProgress));
		}
	}
}
