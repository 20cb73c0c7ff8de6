// Stand-in for the Rail SDK's ERailSystemState (RailSDK), carried by RailSystemStateChanged.
namespace RailSDK
{
	public enum ERailSystemState
	{
		kSystemStateUnknown = 0,
		kSystemStatePlatformOnline = 1,
		kSystemStatePlatformOffline = 2,
		kSystemStatePlatformExit = 3,
	}
}
