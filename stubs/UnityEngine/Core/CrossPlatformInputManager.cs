// Stand-in for Unity's Standard Assets (UnityStandardAssets.CrossPlatformInput):
// CrossPlatformInputManager over virtual buttons and axes. The host presses buttons with the
// Standard Assets' own SetButtonDown/SetButtonUp/SetAxis before a frame; GetButtonDown is true
// during the next frame only (UnityHost.Step clears it at its end).
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		private static HashSet<string> s_held = new HashSet<string>();
		private static HashSet<string> s_down = new HashSet<string>();
		private static Dictionary<string, float> s_axes = new Dictionary<string, float>();

		public static bool GetButton(string name) { return s_held.Contains(name); }
		public static bool GetButtonDown(string name) { return s_down.Contains(name); }

		public static float GetAxis(string name)
		{
			float value;
			return s_axes.TryGetValue(name, out value) ? value : 0f;
		}

		public static void SetButtonDown(string name)
		{
			s_held.Add(name);
			s_down.Add(name);
		}

		public static void SetButtonUp(string name)
		{
			s_held.Remove(name);
		}

		// The axis keeps its value until set again.
		public static void SetAxis(string name, float value)
		{
			s_axes[name] = value;
		}

		internal static bool AnyButtonDown { get { return s_down.Count > 0; } }

		internal static void EndFrame()
		{
			s_down.Clear();
		}

		internal static void Reset()
		{
			s_held.Clear();
			s_down.Clear();
			s_axes.Clear();
		}
	}
}
