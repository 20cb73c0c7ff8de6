using UnityEngine;

// 动画结束消息
public class AnimationEndMsg : SMComponent
{
	public string m_strEventName;

	public bool m_bDisActive = false;
	/// <summary>
	/// The event is always sent; the object is hidden first when m_bDisActive is set.
	/// </summary>
	void OnAnimationEnd()
	{
		if (m_bDisActive)
		{	
			this.gameObject.SetActive(false);
		}

		sendMsg();
	}

	void sendMsg()
	{
		Singleton<T_EventMgr>.Instance.dispatchEvent(new TriggerEvent(m_strEventName, 0, 0));
	}
}
