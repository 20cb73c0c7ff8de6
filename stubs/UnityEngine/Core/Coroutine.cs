// Stand-in for the Unity engine (UnityEngine): YieldInstruction, WaitForSeconds and Coroutine.
// A coroutine runs at once up to its first yield, then once a frame after Update: `yield return
// null` waits one frame, WaitForSeconds waits in scaled game time, a Coroutine or a nested
// IEnumerator is waited for until it ends. Coroutines end when their object is deactivated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		private static List<Coroutine> s_running = new List<Coroutine>();

		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal bool m_done;
		private Coroutine m_inner;		// a yielded IEnumerator, run as part of this coroutine
		private Coroutine m_waitFor;
		private int m_yieldFrame;
		private double m_resumeAt = -1;

		private Coroutine()
		{
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("StartCoroutine: routine is null");
			GameObject go = owner.m_gameObject;
			if (!owner.IsAlive || go == null || !go.IsLive || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_routine = routine;
			owner.m_coroutines.Add(co);
			s_running.Add(co);
			co.Advance();
			return co;
		}

		private void Advance()
		{
			bool more;
			try
			{
				more = m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (m_done)
				return;
			if (!more)
			{
				Stop();
				return;
			}
			object y = m_routine.Current;
			m_yieldFrame = Time.frameCount;
			m_resumeAt = -1;
			m_waitFor = null;
			m_inner = null;
			WaitForSeconds wait = y as WaitForSeconds;
			if (wait != null)
				m_resumeAt = Time.s_time + wait.m_Seconds;
			else if (y is Coroutine)
				m_waitFor = (Coroutine)y;
			else if (y is IEnumerator)
				m_waitFor = m_inner = Start(m_owner, (IEnumerator)y);
		}

		internal void Stop()
		{
			if (m_done)
				return;
			m_done = true;
			s_running.Remove(this);
			m_owner.m_coroutines.Remove(this);
			if (m_inner != null)
				m_inner.Stop();
		}

		// Once a frame, after Update.
		internal static void Tick()
		{
			foreach (Coroutine co in s_running.ToArray())
			{
				if (co.m_done || Time.frameCount <= co.m_yieldFrame)
					continue;
				if (co.m_resumeAt >= 0 && Time.s_time + 1e-5 < co.m_resumeAt)
					continue;
				if (co.m_waitFor != null && !co.m_waitFor.m_done)
					continue;
				co.Advance();
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in owner.m_coroutines.ToArray())
				co.Stop();
		}

		internal static void Clear()
		{
			s_running.Clear();
		}
	}
}
