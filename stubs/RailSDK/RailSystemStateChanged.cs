// Stand-in for the Rail SDK's RailSystemStateChanged event (RailSDK), laid out as in stubs/RailWarpper.c.
using System.Runtime.InteropServices;

namespace RailSDK
{
	[StructLayout(LayoutKind.Sequential)]
	public struct RailSystemStateChanged
	{
		public RailEventBase base_event;
		public ERailSystemState state;
	}
}
