// Stand-in for Steamworks.NET's SteamUtils (Steamworks): the running app's id.
namespace Steamworks
{
	public static class SteamUtils
	{
		public static AppId_t GetAppID()
		{
			return new AppId_t(SteamBackend.s_bInitialized ? SteamBackend.AppID : 0);
		}
	}
}
