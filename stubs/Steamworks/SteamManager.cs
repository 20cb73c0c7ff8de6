// Stand-in for the SteamManager of the Steamworks.NET sample (global namespace): only its
// Initialized flag, true while the Steam client (SteamAPI.Init) is up.
public class SteamManager
{
	public static bool Initialized
	{
		get { return Steamworks.SteamBackend.s_bInitialized; }
	}
}
