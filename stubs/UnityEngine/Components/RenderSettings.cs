// Stand-in for the Unity engine (UnityEngine): the scene's render settings, as plain state.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static float ambientIntensity = 1.0f;
	}
}
