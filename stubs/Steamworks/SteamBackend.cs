// Host API of the Steam stand-in (not part of Steamworks.NET): what Steam's partner backend
// defines for the app (stats, achievements) and the signed-in user (language, name), seeded by
// the host, plus the stored values read back. Also keeps the stand-in client's own state.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamBackend
	{
		public static string Language = "english";		// SteamApps.GetCurrentGameLanguage
		public static uint AppID = 480;					// SteamUtils.GetAppID
		public static string PersonaName = "SteamPlayer";	// SteamFriends.GetPersonaName
		public static bool ClientRunning = true;			// false: SteamAPI.Init fails (no Steam client)

		// stored on the backend
		static Dictionary<string, int> s_stats = new Dictionary<string, int>();
		static Dictionary<string, bool> s_achievements = new Dictionary<string, bool>();

		// the client: after Init, and the local copy loaded by RequestCurrentStats
		internal static bool s_bInitialized;
		internal static bool s_bStatsReceived;
		internal static Dictionary<string, int> s_localStats = new Dictionary<string, int>();
		internal static Dictionary<string, bool> s_localAchievements = new Dictionary<string, bool>();
		internal static Queue<Action> s_pending = new Queue<Action>();
		// callbacks created before the last Reset are never called again
		internal static int s_iGeneration;

		/// <summary>
		/// Empty backend, defaults above, client shut down, no pending or registered callbacks.
		/// </summary>
		public static void Reset()
		{
			Language = "english";
			AppID = 480;
			PersonaName = "SteamPlayer";
			ClientRunning = true;
			s_stats.Clear();
			s_achievements.Clear();
			Shutdown();
			s_iGeneration++;
		}

		/// <summary>
		/// Defines an int stat with its stored value (a redefinition overwrites it).
		/// </summary>
		public static void DefineStat(string name, int value)
		{
			s_stats[name] = value;
			if (s_bStatsReceived)
				s_localStats[name] = value;
		}

		public static void DefineAchievement(string name, bool achieved = false)
		{
			s_achievements[name] = achieved;
			if (s_bStatsReceived)
				s_localAchievements[name] = achieved;
		}

		/// <summary>
		/// The stored value (what StoreStats uploaded); false for an undefined stat.
		/// </summary>
		public static bool GetStat(string name, out int value)
		{
			return s_stats.TryGetValue(name, out value);
		}

		public static bool GetAchievement(string name, out bool achieved)
		{
			return s_achievements.TryGetValue(name, out achieved);
		}

		internal static ulong GameID
		{
			get { return (ulong)new CGameID(new AppId_t(AppID)); }
		}

		internal static void LoadStats()
		{
			s_localStats = new Dictionary<string, int>(s_stats);
			s_localAchievements = new Dictionary<string, bool>(s_achievements);
			s_bStatsReceived = true;
		}

		internal static void StoreStats()
		{
			foreach (KeyValuePair<string, bool> ach in s_localAchievements)
			{
				bool stored;
				if (ach.Value && !(s_achievements.TryGetValue(ach.Key, out stored) && stored))
				{
					UserAchievementStored_t ev = new UserAchievementStored_t();
					ev.m_nGameID = GameID;
					ev.m_rgchAchievementName = ach.Key;
					Post(ev);
				}
			}
			foreach (KeyValuePair<string, bool> ach in s_localAchievements)
				s_achievements[ach.Key] = ach.Value;
			foreach (KeyValuePair<string, int> stat in s_localStats)
				s_stats[stat.Key] = stat.Value;
		}

		internal static void Shutdown()
		{
			s_bInitialized = false;
			s_bStatsReceived = false;
			s_localStats.Clear();
			s_localAchievements.Clear();
			s_pending.Clear();
		}

		/// <summary>
		/// Queues a callback for the next SteamAPI.RunCallbacks.
		/// </summary>
		internal static void Post<T>(T param)
		{
			s_pending.Enqueue(() => Callback<T>.Dispatch(param));
		}
	}
}
