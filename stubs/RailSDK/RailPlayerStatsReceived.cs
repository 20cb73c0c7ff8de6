// Stand-in for the Rail SDK's RailPlayerStatsReceived event (RailSDK), laid out as in stubs/RailWarpper.c.
using System.Runtime.InteropServices;

namespace RailSDK
{
	[StructLayout(LayoutKind.Sequential)]
	public struct RailPlayerStatsReceived
	{
		public RailEventBase base_event;
	}
}
