// Stand-in for the Unity engine (UnityEngine): Behaviour, a component that can be enabled and
// disabled (OnEnable/OnDisable for MonoBehaviours).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null)
					UnityHost.EnabledChanged(mb);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
		}
	}
}
