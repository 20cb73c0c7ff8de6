// Stand-in for the Rail SDK's common event header (RailSDK): the base_event every event struct
// starts with, laid out as RailEventBase in stubs/RailWarpper.c.
using System.Runtime.InteropServices;

namespace RailSDK
{
	[StructLayout(LayoutKind.Sequential)]
	public struct RailEventBase
	{
		public ERailResult uResult;
	}
}
