/*
 * Fires the named Animator trigger once when an enter is reported and re-arms only after an exit;
 * the Animator is fetched in Start, so an enter before that does nothing.
 */
using UnityEngine;

public class TriggerPlayAnim : SMComponent ,ITriggerTarget
{
    public string m_strTriggerName;
    private Animator m_animator;
    private bool m_bAlreadyTriggered = false;

    void Start()
    {
        m_animator = GetComponent<Animator>();
    }
    public void DoTrigger(GameObject obj = null, TriggerInfo value = null)
    {
        
    }

    public void DoEnterTrigger()
    {
        if(m_bAlreadyTriggered == false && m_strTriggerName != null 
            && m_strTriggerName != "" && m_animator != null)
        {
            m_animator.SetTrigger(m_strTriggerName);
            // This latch keeps repeated enters from firing again until DoExitTrigger clears it.
            m_bAlreadyTriggered = true;
            playAudio("");
        }
    }

    public void DoExitTrigger()
    {
        m_bAlreadyTriggered = false;
    }
}
