/*
 * Bounces a grounded role that stands on this step. While a role stays in the trigger, the step
 * checks the controllers on the role's parent. If the role is on this object and grounded, the
 * step starts an auto-jump of m_iForce, plays audio and may report an achievement. A half-second
 * cooldown counted in Update then blocks bounces, so one contact can't relaunch on every physics
 * step.
 */
using UnityEngine;

// 弹性台阶
public class BouncyStep : SMComponent 
{

	private GameObject m_target;

    private PlayerControllerBase m_controllerBase;

	private PlayerController m_controller;

	public float m_iForce = 600.0f;

	public eAchievementTriggerType m_eAchievementType = eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_CNT;
	
	private bool m_isCanTrigger = true;
	
	private float m_fTouchCD = 0.5f; // 触发后的冷却时间
	
	private float m_fCurTime = 0.0f;
	
	void OnTriggerStay2D(Collider2D other)
	{
		if(!m_isCanTrigger)
			return;

		if (T_UtilityMgr.isRole(other.gameObject.tag)) 
		{
			// The parent's controllers are looked up only when a different collider object
			// arrives; the same object reuses the cached components.
			if (m_target != other.gameObject) 
			{
				m_target = other.gameObject;

                if (m_target != null && m_target.transform.parent != null)
                {
                    m_controllerBase = m_target.transform.parent.GetComponent<PlayerControllerBase>();

					m_controller = m_target.transform.parent.GetComponent<PlayerController>();
                }
			}

            if (m_controllerBase != null && m_controller != null)
			{				
				if (m_controllerBase.isPlayerOnTheTarget(this.gameObject))
				{
                    if (m_controllerBase.isGrounded())
                    {
                        m_controller.startAutoJump(m_iForce);

                        playAudio();

                        m_isCanTrigger = false;

                        StartTouchCD();

						// E_ACHIEVEMENT_TRIGGER_CNT works as the "no achievement" setting, so
						// nothing is reported for it.
						if (m_eAchievementType != eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_CNT)
						{
							Singleton<T_AchievementMgr>.Instance.onTriggerByType(m_eAchievementType);
						}
                    }
				}
			}
		}
	}

	
	void OnTriggerExit2D(Collider2D other)
	{
	}
	
	/// <summary>
	/// A cooldown of zero or less re-enables triggering at once instead of waiting for Update.
	/// </summary>
	private void StartTouchCD()
	{
		if(m_fTouchCD > 0.0f)
			m_fCurTime = 0.0f;
		else
			m_isCanTrigger = true;
	}
	
	private void Update()
	{
		if(!m_isCanTrigger)
		{
			m_fCurTime += Time.deltaTime;
			// The comparison is strict, so the step re-arms on the first frame the summed time
			// passes m_fTouchCD.
			if(m_fCurTime > m_fTouchCD)
				m_isCanTrigger = true;
		}
	}
}
