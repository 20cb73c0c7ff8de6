// Stand-in for the Rail SDK's ERailResult (RailSDK), with the values stubs/RailWarpper.c returns.
namespace RailSDK
{
	public enum ERailResult
	{
		kSuccess = 0,
		kFailure = 1,
		kErrorInvalidParam = 2,		// bad handle, unknown name, missing buffer, buffer too small
		kErrorNotReady = 3,			// data read or written before its Async request's event
		kErrorFileNotExist = 4,
	}
}
