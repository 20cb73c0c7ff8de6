/*
 * Shows a cinematic dialogue one section per role entry, starting from m_iCurSectionIndex. It
 * listens for talk-end events and triggers the configured targets when the ended section is in
 * this list. It also listens for interrupt events and steps back so the interrupted section
 * replays. Listeners are added in Start and removed in OnDestroy.
 */
using UnityEngine;

// 过场动画演出
public class LevelTriggerForDrama : SMComponent
{
	// 所需演出的台词
	public int m_iWordsID = 0;

	// 台词分段数组
	public int[] m_aWordsSections;

	// 是否仅触发一次（场景内的过场对话适合）
	public bool m_bTriggerOnce = false;
	
	// 是否可以被打断（至少要有false）
	public bool m_bCanInterrupt = false;
	
	// 演出完触发对话（若触发对话不处于等待被触发对话状态，也会触发对话）
	public Transform[] m_triggerTargets;
	
	// 演出完成后触发对话仅触发一次
	public bool m_bTriggerDramaOnce = false;
	
	// 当前台词分段下标
	private int m_iCurSectionIndex;

	// 台词分段数组长度
	private int m_iSectionLen;

	// 是否已经触发
	private bool m_bAlreadyTriggered = false;
	
	// 目标是否已经触发
	private bool m_bTargetTriggered = false;
	
	private UICinematicController cinematicController;
	
	// 当前是否可以被打断
	private bool m_bCurCanInterrupt = false;

	void Start () 
	{
		m_bCurCanInterrupt = m_bCanInterrupt;
		
		m_iCurSectionIndex = 0;

		// m_aWordsSections must be assigned before Start; its cached length is the limit
		// OnShowDrama checks against.
		m_iSectionLen = m_aWordsSections.Length;
		
		m_bAlreadyTriggered = false;

		// 监听：NPC 对话结束
		Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_NPC_TALK_END, this.gameObject, "OnTriggerTarget");
		
		// 监听：NPC 对话暂停
		Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_NPC_TALK_INTERRUPT, this.gameObject, "OnCinematicInterrupt");
	}
	
	public override void Reset()
	{
		m_bTargetTriggered = false;
	}
	
	// 过场动画被打断后，保存记录当前句子
	void OnCinematicInterrupt(TriggerEvent evt)
	{
		// When this dialogue is interrupted, steps back one section so the interrupted line plays
		// again on the next entry; the last section, on which the index stays, needs no step.
		if (evt.iValue == m_iWordsID && m_iCurSectionIndex > 0 && m_aWordsSections[m_iCurSectionIndex] != evt.iSubValue)
		{
			m_iCurSectionIndex --;
		}
	}
	
	// 触发对话
	void OnTriggerTarget(TriggerEvent evt)
	{
		// Only the event's sub-value is matched against this trigger's sections; its words ID is
		// not compared.
		if (!m_bTargetTriggered && IsInWordSection(evt.iSubValue) && m_triggerTargets != null && m_triggerTargets.Length > 0)
		{
			for (int i = 0; i < m_triggerTargets.Length; i++)
			{
				if (m_triggerTargets[i]  != null)
				{
					ITriggerTarget target = m_triggerTargets[i].GetComponent<ITriggerTarget>();
					if (target != null)
					{
						// 触发对话
						target.DoTrigger();
						
						// 仅播放一次对话
						if (m_bTriggerDramaOnce)
						{
							// These are set inside the loop, so every target in this round still
							// fires. Later talk-end events are then ignored until Reset clears the
							// flag, and later sections are shown as non-interruptible.
							m_bTargetTriggered = true;
							m_bCurCanInterrupt = false;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A linear scan; an empty section array always returns false.
	/// </summary>
	private bool IsInWordSection(int id)
	{
		for (int i=0; i<m_aWordsSections.Length; i++)
		{
			if (id == m_aWordsSections[i])
			{
				return true;
			}
		}
		
		return false;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!m_bAlreadyTriggered)
		{
			if (T_UtilityMgr.isRole(other.tag))
			{
				OnShowDrama();

				m_bAlreadyTriggered = true;
			}
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (T_UtilityMgr.isRole(other.tag))
		{
			// This checks the configured m_bCanInterrupt, not m_bCurCanInterrupt.
			if (m_bCanInterrupt)
			{
				Singleton<T_UIMgr>.Instance.InterruptCinematic();
			}
		}

		// Without trigger-once, any collider that exits re-arms entry, whatever its tag.
		if (!m_bTriggerOnce)
		{
			m_bAlreadyTriggered = false;
		}
	}
	
	private void OnShowDrama()
	{
		// With an empty section array, entry shows nothing.
		if (m_iCurSectionIndex < m_iSectionLen)
		{
			// 判断是否现实过
			if (Singleton<T_UIMgr>.Instance.IsCinematicCanPlay(m_iWordsID, m_aWordsSections[m_iCurSectionIndex]))
			{
				// The index advances only when showing succeeds; a refused show leaves it in place
				// for the next entry.
				if (Singleton<T_UIMgr>.Instance.ShowCinematicByID(m_iWordsID, m_aWordsSections[m_iCurSectionIndex], m_bCurCanInterrupt))
				{
					// 推进
					m_iCurSectionIndex ++;
					// The index stops at the last section, so repeated entries replay it; e.g.
					// with 3 sections, showing index 2 moves it to 3, which is pulled back to 2.
					m_iCurSectionIndex = m_iCurSectionIndex < m_iSectionLen ? m_iCurSectionIndex : m_iSectionLen-1;
					return;
				}
			}
			else
			{
				// 否则 打开最后一句
				int index = m_iCurSectionIndex > 0 ? m_iCurSectionIndex - 1 : 0;
				
				// The index is left unchanged here; e.g. index 2 shows section 1, and index 0
				// shows section 0.
				Singleton<T_UIMgr>.Instance.ShowCinematicByID(m_iWordsID, m_aWordsSections[index], m_bCurCanInterrupt);
			}
		}
	}
	
	void OnDestroy()
	{
		if (this.gameObject && Singleton<T_EventMgr>.Instance)
		{
			Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_NPC_TALK_END, this.gameObject);
			Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_NPC_TALK_INTERRUPT, this.gameObject);
		}
	}
}
