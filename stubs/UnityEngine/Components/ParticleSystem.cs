// Stand-in for the Unity engine (UnityEngine.ParticleSystem): playing state only, no particles.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool m_bPlaying;

		public bool isPlaying { get { return m_bPlaying; } }

		public void Play() { m_bPlaying = true; }

		public void Stop() { m_bPlaying = false; }
	}
}
