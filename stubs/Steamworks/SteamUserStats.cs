// Stand-in for Steamworks.NET's SteamUserStats (Steamworks): the user's int stats and
// achievements as Steam keeps them. RequestCurrentStats loads a local copy (UserStatsReceived_t);
// until then reads and writes fail. Set* change the local copy only, StoreStats uploads it
// (UserAchievementStored_t for each new unlock, then UserStatsStored_t). Names the backend does
// not define fail.
namespace Steamworks
{
	public static class SteamUserStats
	{
		public static bool RequestCurrentStats()
		{
			if (!SteamBackend.s_bInitialized)
				return false;
			SteamBackend.s_pending.Enqueue(() =>
			{
				SteamBackend.LoadStats();
				UserStatsReceived_t received = new UserStatsReceived_t();
				received.m_nGameID = SteamBackend.GameID;
				received.m_eResult = EResult.k_EResultOK;
				Callback<UserStatsReceived_t>.Dispatch(received);
			});
			return true;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			pData = 0;
			return SteamBackend.s_bStatsReceived && SteamBackend.s_localStats.TryGetValue(pchName, out pData);
		}

		public static bool SetStat(string pchName, int nData)
		{
			if (!SteamBackend.s_bStatsReceived || !SteamBackend.s_localStats.ContainsKey(pchName))
				return false;
			SteamBackend.s_localStats[pchName] = nData;
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			return SteamBackend.s_bStatsReceived && SteamBackend.s_localAchievements.TryGetValue(pchName, out pbAchieved);
		}

		public static bool SetAchievement(string pchName)
		{
			if (!SteamBackend.s_bStatsReceived || !SteamBackend.s_localAchievements.ContainsKey(pchName))
				return false;
			SteamBackend.s_localAchievements[pchName] = true;
			return true;
		}

		/// <summary>
		/// Shows the progress pop-up (UserAchievementStored_t); fails for an unlocked achievement or
		/// when nCurProgress is not below nMaxProgress. Nothing is stored.
		/// </summary>
		public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress)
		{
			bool achieved;
			if (!GetAchievement(pchName, out achieved) || achieved || nCurProgress >= nMaxProgress)
				return false;
			UserAchievementStored_t stored = new UserAchievementStored_t();
			stored.m_nGameID = SteamBackend.GameID;
			stored.m_rgchAchievementName = pchName;
			stored.m_nCurProgress = nCurProgress;
			stored.m_nMaxProgress = nMaxProgress;
			SteamBackend.Post(stored);
			return true;
		}

		public static bool StoreStats()
		{
			if (!SteamBackend.s_bStatsReceived)
				return false;
			SteamBackend.StoreStats();
			UserStatsStored_t stored = new UserStatsStored_t();
			stored.m_nGameID = SteamBackend.GameID;
			stored.m_eResult = EResult.k_EResultOK;
			SteamBackend.Post(stored);
			return true;
		}
	}
}
