// Stand-in for the Unity engine (UnityEngine): Application. Quit only raises
// UnityHost.QuitRequested (the host ends its loop); persistentDataPath is set by the host
// (UnityHost.SetPersistentDataPath) and defaults to a folder under the system temp folder.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string s_persistentDataPath;

		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null)
					SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistentData"));
				return s_persistentDataPath;
			}
		}

		public static void Quit()
		{
			UnityHost.QuitRequested = true;
		}

		internal static void SetPersistentDataPath(string dir)
		{
			Directory.CreateDirectory(dir);
			s_persistentDataPath = dir;
		}
	}
}
