// Stand-in for Steamworks.NET's SteamFriends (Steamworks): the signed-in user's name.
namespace Steamworks
{
	public static class SteamFriends
	{
		public static string GetPersonaName()
		{
			return SteamBackend.s_bInitialized ? SteamBackend.PersonaName : string.Empty;
		}
	}
}
