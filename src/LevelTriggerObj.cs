/*
 * Calls DoTrigger, passing this object, on the target's ITriggerTarget whenever any collider
 * enters. With m_bTriggerOnce it disarms after the first call.
 */
using UnityEngine;

/// <summary>
/// 关卡触发器
/// </summary>
public class LevelTriggerObj : MonoBehaviour 
{
	/// <summary>
	/// 触发目标（需要实现ITriggerTarget接口）
	/// </summary>
	public Transform m_triggerTarget;
	
	/// <summary>
	/// 是否只触发一次
	/// </summary>
	public bool m_bTriggerOnce;

	protected bool m_bAlreadyTriggered = false;	

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!m_bAlreadyTriggered)
		{
			if (m_triggerTarget != null)
			{
				// The interface is looked up on every entry; a missing target or interface leaves
				// the trigger armed.
				ITriggerTarget target = m_triggerTarget.transform.GetComponent<ITriggerTarget>();
				if(target != null)
				{
					target.DoTrigger(this.gameObject);

					if (m_bTriggerOnce)
					{
						m_bAlreadyTriggered = true;
					}
				}
			}
		}
	}
}
