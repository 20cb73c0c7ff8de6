// Stand-in for the Unity engine (UnityEngine.Animator): keeps the parameters the game sets and the
// last state played (no state machine); triggers stay set. Animation events are host messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Parameters with the animator they belong to: an Instantiate copy shares the table at
		// first and takes its own copy on first use.
		private class Table
		{
			public Animator owner;
			public Dictionary<string, bool> bools = new Dictionary<string, bool>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
		}

		private Table m_table;

		// The state name of the last Play (the stand-in's own record).
		public string playedState;

		private Table Params
		{
			get
			{
				if (m_table == null || m_table.owner != this)
				{
					Table t = new Table();
					t.owner = this;
					if (m_table != null)
					{
						t.bools = new Dictionary<string, bool>(m_table.bools);
						t.floats = new Dictionary<string, float>(m_table.floats);
					}
					m_table = t;
				}
				return m_table;
			}
		}

		// Unity initializes the animator of a scene object when it is active and enabled.
		public bool isInitialized { get { return isActiveAndEnabled && gameObject.IsLive; } }

		public void SetBool(string name, bool value) { Params.bools[name] = value; }

		public bool GetBool(string name)
		{
			bool v;
			return Params.bools.TryGetValue(name, out v) && v;
		}

		public void SetFloat(string name, float value) { Params.floats[name] = value; }

		public float GetFloat(string name)
		{
			float v;
			return Params.floats.TryGetValue(name, out v) ? v : 0f;
		}

		// A trigger is a bool parameter that a transition would consume.
		public void SetTrigger(string name) { Params.bools[name] = true; }

		public void Play(string stateName) { playedState = stateName; }
	}
}
