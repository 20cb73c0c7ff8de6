// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of the game's scripts.
// Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable and OnDestroy are found by
// reflection (private and inherited ones too) and called by UnityHost's frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_enableSent;	// OnEnable sent and no OnDisable since
		internal List<Coroutine> m_coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine);
		}

		// Stops the coroutine started with this very iterator instance (a new iterator from the
		// same method stops nothing).
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in m_coroutines.ToArray())
			{
				if (ReferenceEquals(co.m_routine, routine))
					co.Stop();
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_owner == this)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in m_coroutines.ToArray())
				co.Stop();
		}
	}
}
