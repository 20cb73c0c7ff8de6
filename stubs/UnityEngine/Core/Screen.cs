// Stand-in for the Unity engine (UnityEngine): Screen, sized by the host
// (UnityHost.SetScreenSize; 1920x1080 by default).
namespace UnityEngine
{
	public static class Screen
	{
		private static int s_width = 1920;
		private static int s_height = 1080;

		public static int width { get { return s_width; } }

		public static int height { get { return s_height; } }

		internal static void Set(int width, int height)
		{
			s_width = width;
			s_height = height;
		}
	}
}
