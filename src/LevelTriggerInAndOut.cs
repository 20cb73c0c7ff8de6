/*
 * Passes any collider's enter and exit to the target's ITriggerTarget as DoEnterTrigger and
 * DoExitTrigger, with an optional achievement on entry. m_bIsTriggering blocks a second enter
 * until an exit. With m_bTriggerOnce only the first enter is passed on, but exits are always
 * passed on.
 */
using UnityEngine;

// 角色物体进出触发
public class LevelTriggerInAndOut : SMComponent 
{
	// 是否只触发一次
	public bool m_bTriggerOnce = false;
	
	// 触发目标（需要实现ITrigger接口）
	public Transform m_target;
	
	// 触发目标接口实例
	private ITriggerTarget m_iTarget;
	
	// 是否已经被触发
	private bool m_bAlreadyTriggered;
	
	private bool m_bIsTriggering = false; // 当前是否正在触发，由于存在空气墙，因此需要判断这个值并堵住OnTriggerEnter2D

	public eAchievementTriggerType m_eAchievementType = eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_CNT;

	void Start () 
	{
		if (m_target != null)
		{
			// The interface is resolved once at Start; a target without ITriggerTarget makes both
			// handlers do nothing.
			m_iTarget = m_target.GetComponent<ITriggerTarget>();
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// 只执行一次
		if (m_bTriggerOnce && m_bAlreadyTriggered)
			return;
		
		if (m_iTarget != null && m_bIsTriggering == false)
		{
			m_bIsTriggering = true;
			
			m_iTarget.DoEnterTrigger();
			
			m_bAlreadyTriggered = true;

			if (m_eAchievementType != eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_CNT)
			{
				Singleton<T_AchievementMgr>.Instance.onTriggerByType(m_eAchievementType);
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		if (m_iTarget != null)
		{
			m_iTarget.DoExitTrigger();

			m_bIsTriggering = false;
		}
	}
}
