/*
 * Fires the target's ITriggerTarget.DoTrigger once a role has stayed inside the trigger for
 * m_fDelayTime seconds. Entering resets the timer to zero, each physics step with something inside
 * adds time and tests the threshold, and a role leaving stops the count. Re-entering starts again
 * from zero.
 */
using UnityEngine;

// 角色停留一段时间后触发目标
public class LevelTriggerObjDelay : LevelTriggerObj {

    public float m_fDelayTime;

    private float m_fCurDelayTime;
    /// <summary>
    /// Starts at -1 so that the first stay callback of a run always counts.
    /// </summary>
    private float m_fLastStayTime = -1f;
    private bool m_bStartCount;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (T_UtilityMgr.isRole(other.tag) && !m_bAlreadyTriggered && m_triggerTarget != null)
        {
            m_bStartCount = true;
            m_fCurDelayTime = 0.0f;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Counted once a physics step, however many colliders stay inside.
        if (m_bStartCount && m_fLastStayTime != Time.time)
        {
            m_fLastStayTime = Time.time;
            // Example: with m_fDelayTime 1.0 and a 0.02 s step, the target fires on about the 50th
            // counted step.
            m_fCurDelayTime += Time.deltaTime;
            doTrigger();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (T_UtilityMgr.isRole(other.tag))
        {
            m_bStartCount = false;
        }
    }

    void doTrigger()
    {
        // If m_bTriggerOnce is false, this fires on every counted step after the threshold while
        // the role stays inside.
        if (!m_bAlreadyTriggered && m_triggerTarget != null && m_fCurDelayTime >= m_fDelayTime)
        {
            ITriggerTarget target = m_triggerTarget.GetComponent<ITriggerTarget>();
            if (target != null)
            {
                target.DoTrigger(gameObject, null);
                if (m_bTriggerOnce)
                {
                    m_bAlreadyTriggered = true;
                }
            }
        }
    }
}
