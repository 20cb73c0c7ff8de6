// Stand-in for the Rail SDK's RailPlayerAchievementReceived event (RailSDK), laid out as in stubs/RailWarpper.c.
using System.Runtime.InteropServices;

namespace RailSDK
{
	[StructLayout(LayoutKind.Sequential)]
	public struct RailPlayerAchievementReceived
	{
		public RailEventBase base_event;
	}
}
