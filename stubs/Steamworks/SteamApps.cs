// Stand-in for Steamworks.NET's SteamApps (Steamworks): the language the user runs the game in.
namespace Steamworks
{
	public static class SteamApps
	{
		public static string GetCurrentGameLanguage()
		{
			return SteamBackend.s_bInitialized ? SteamBackend.Language : string.Empty;
		}
	}
}
