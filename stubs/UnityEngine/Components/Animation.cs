// Stand-in for the Unity engine (UnityEngine.Animation): playing state of the default clip; the
// clip's end comes as a message from the host.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		private bool m_bPlaying;

		public bool isPlaying { get { return m_bPlaying; } }

		public bool Play()
		{
			m_bPlaying = true;
			return true;
		}

		public void Stop() { m_bPlaying = false; }
	}
}
