// Stand-in for the Rail SDK's RailPlayerStatsStored event (RailSDK), laid out as in stubs/RailWarpper.c.
using System.Runtime.InteropServices;

namespace RailSDK
{
	[StructLayout(LayoutKind.Sequential)]
	public struct RailPlayerStatsStored
	{
		public RailEventBase base_event;
	}
}
