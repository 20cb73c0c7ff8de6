/*
 * Sends the m_triggerFunc message to the target the first time "Trigger" is pressed while any
 * collider stays inside; after that it never sends again.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

// 在区域内按键后向目标发送消息
public class LevelTriggerTargetByKey : MonoBehaviour {

    public Transform m_triggerTarget;
    private bool m_bAlreadyTriggered;
    public string m_triggerFunc = "onTrigger";

    void OnTriggerStay2D(Collider2D other)
    {
        if (!m_bAlreadyTriggered && m_triggerTarget != null && CrossPlatformInputManager.GetButtonDown("Trigger"))
        {
            m_triggerTarget.gameObject.SendMessage(m_triggerFunc);
            m_bAlreadyTriggered = true;
        }
    }
}
