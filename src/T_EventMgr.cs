using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Events by type name. A listener is an object and the name of its method; dispatchEvent sends
/// the event to that method (which takes the event or nothing). Listeners whose object was
/// destroyed are dropped.
/// </summary>
public class T_EventMgr : Singleton<T_EventMgr>
{
	private class Listener
	{
		public GameObject	obj;
		public string		method;
	}

	private Dictionary<string, List<Listener>> m_listeners = new Dictionary<string, List<Listener>>();

	public void addEventListener(string type, GameObject obj, string method)
	{
		List<Listener> list;
		if (!m_listeners.TryGetValue(type, out list))
		{
			list = new List<Listener>();
			m_listeners.Add(type, list);
		}
		// 同一对象同一方法只注册一次
		if (list.Exists(l => l.obj == obj && l.method == method))
			return;
		list.Add(new Listener { obj = obj, method = method });
	}

	public void removeEventListener(string type, GameObject obj)
	{
		List<Listener> list;
		if (m_listeners.TryGetValue(type, out list))
		{
			list.RemoveAll(l => l.obj == obj);
		}
	}

	public void dispatchEvent(TriggerEvent evt)
	{
		dispatch(evt.type, evt);
	}

	public void dispatchEvent(TransferEvent evt)
	{
		dispatch(evt.type, evt);
	}

	private void dispatch(string type, object evt)
	{
		List<Listener> list;
		if (type == null || !m_listeners.TryGetValue(type, out list))
			return;

		list.RemoveAll(l => l.obj == null);
		// A handler may add or remove listeners: the loop runs over a copy and skips the removed.
		Listener[] listeners = list.ToArray();
		for (int i = 0; i < listeners.Length; ++i)
		{
			if (listeners[i].obj != null && list.Contains(listeners[i]))
			{
				listeners[i].obj.SendMessage(listeners[i].method, evt);
			}
		}
	}
}
