// Stand-in for the Rail SDK's RailEventCallBack delegate (RailSDK): what RailFireEvents in
// stubs/RailWarpper.c calls, with the event id and a pointer to the event struct.
using System;
using System.Runtime.InteropServices;

namespace RailSDK
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void RailEventCallBack(ERailEventID id, IntPtr param);
}
