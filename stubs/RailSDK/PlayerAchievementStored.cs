// Stand-in for the Rail SDK's PlayerAchievementStored event (RailSDK), laid out as in stubs/RailWarpper.c.
using System.Runtime.InteropServices;

namespace RailSDK
{
	[StructLayout(LayoutKind.Sequential)]
	public struct PlayerAchievementStored
	{
		public RailEventBase base_event;
	}
}
