// Stand-in for the Unity engine (UnityEngine): Input. anyKeyDown is true in the frame any
// virtual button went down (CrossPlatformInputManager.SetButtonDown).
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
	public static class Input
	{
		public static bool anyKeyDown { get { return CrossPlatformInputManager.AnyButtonDown; } }
	}
}
