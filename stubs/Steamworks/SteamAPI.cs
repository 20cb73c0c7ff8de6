// Stand-in for Steamworks.NET's SteamAPI (Steamworks): starts the stand-in client (signed in
// while SteamBackend.ClientRunning) and delivers its queued callbacks.
namespace Steamworks
{
	public static class SteamAPI
	{
		public static bool Init()
		{
			if (SteamBackend.ClientRunning)
				SteamBackend.s_bInitialized = true;
			return SteamBackend.s_bInitialized;
		}

		/// <summary>
		/// Calls the handlers of the callbacks queued before this call, in order.
		/// </summary>
		public static void RunCallbacks()
		{
			int count = SteamBackend.s_pending.Count;
			while (count-- > 0 && SteamBackend.s_bInitialized && SteamBackend.s_pending.Count > 0)
				SteamBackend.s_pending.Dequeue()();
		}

		/// <summary>
		/// Unsent local changes and pending callbacks are lost.
		/// </summary>
		public static void Shutdown()
		{
			SteamBackend.Shutdown();
		}
	}
}
