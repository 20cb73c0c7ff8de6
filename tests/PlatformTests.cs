using System;
using System.IO;
using LitJson;
using RailSDK;
using Steamworks;
using UnityEngine;
using Xunit;

// Steam, Rail and the local save: stats and achievements through T_PlatformSDKMgr, read back
// from the stand-ins' tables.
public class PlatformTests : GameScene
{
	static T_AchievementMgr Ach { get { return Singleton<T_AchievementMgr>.Instance; } }

	// Boots with the platform (seeded by Boot, then changed by `seed`) through the splash to the first level.
	T_GameMgr Start(ePlatformSDKType platform, Action seed)
	{
		T_GameMgr mgr = Boot(platform);
		mgr.m_bSplashWithWarning = false;
		seed();
		for (int i = 0; i < 600 && T_LevelMgr.m_playerInst == null; i++)
			Frames();
		Assert.NotNull(T_LevelMgr.m_playerInst);
		return mgr;
	}

	// The player drops into the level's dead field and respawns.
	static void Fall()
	{
		GameObject.Find("DeadFieldPlayer").SendMessage("OnTriggerEnter2D", T_LevelMgr.m_playerInst.GetComponentInChildren<Collider2D>());
		Seconds(3f);
	}

	static int SteamStat(string name)
	{
		int value;
		Assert.True(SteamBackend.GetStat(name, out value));
		return value;
	}

	static int RailStat(string name)
	{
		int value;
		Assert.True(RailStub.GetStat(name, out value));
		return value;
	}

	// Level 10000 cleared once with one death: the furthest level, and both min and max of its
	// deaths and time set by that first clear (-1 = no record).
	static void AssertFirstClearOf10000(Func<string, int> stat)
	{
		Assert.Equal(10000, stat(T_AchievementMgr.STATS_MAX_LEVEL));
		Assert.Equal(1, stat(T_AchievementMgr.STATS_DEATH_CNT_MIN + 10000));
		Assert.Equal(1, stat(T_AchievementMgr.STATS_DEATH_CNT_MAX + 10000));
		int time = stat(T_AchievementMgr.STATS_CLEARANCE_TIME_MIN + 10000);
		Assert.True(time >= 3);
		Assert.Equal(time, stat(T_AchievementMgr.STATS_CLEARANCE_TIME_MAX + 10000));
	}

	int LogCount(string text)
	{
		string log = Log.ToString();
		int n = 0;
		for (int i = log.IndexOf(text); i >= 0; i = log.IndexOf(text, i + 1))
			n++;
		return n;
	}

	[Fact]
	public void SteamStoresStatsAndAchievements()
	{
		T_GameMgr mgr = Start(ePlatformSDKType.E_PLATFORM_STEAM, () =>
		{
			SteamBackend.DefineStat(T_AchievementMgr.STATS_DEATH_CNT_FALL, 2);
			SteamBackend.DefineStat(T_AchievementMgr.STATS_TRIGGER_BED_CNT, 1);
			SteamBackend.DefineAchievement("ACH_CLEARANCE", true);
		});
		Assert.Equal("INT", mgr.m_strLanguage);
		Assert.True(Ach.IsUnlockedAchievement(1));

		// the third fall (two known to Steam) unlocks ACH_DEATH_FALL, stored with the counters
		Fall();
		bool achieved;
		Assert.True(SteamBackend.GetAchievement("ACH_DEATH_FALL", out achieved) && achieved);
		Assert.Equal(3, SteamStat(T_AchievementMgr.STATS_DEATH_CNT_FALL));
		Assert.Equal(1, SteamStat(T_AchievementMgr.STATS_DEATH_CNT_ALL));
		// already achieved: not set again
		T_PlatformSDKMgr.MakeAchievementByID(4);
		Assert.Equal(1, LogCount("MakeAchievementByID success id = 4"));

		// the second bed: progress shown, the count kept until the next store
		Ach.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED);
		Assert.Equal(1, LogCount("AsyncTriggerAchievementProgress success id = 12 curValue = 2 maxValue = 3"));
		Assert.Equal(1, SteamStat(T_AchievementMgr.STATS_TRIGGER_BED_CNT));

		// the level cleared: a first clear sets both min and max (-1 = no record)
		mgr.LoadNexLevel();
		Frames(3);
		Assert.Equal(2, SteamStat(T_AchievementMgr.STATS_TRIGGER_BED_CNT));
		AssertFirstClearOf10000(SteamStat);
		AssertNoErrors();
	}

	[Fact]
	public void RailStoresStatsAndAchievementsAndOfflineEndsTheGame()
	{
		T_GameMgr mgr = Start(ePlatformSDKType.E_PLATFORM_RAIL, () =>
		{
			RailStub.DefineAchievement("ACH_DEATH_FALL", false, 2, 3);
			RailStub.DefineAchievement("ACH_CLEARANCE", true);
		});
		Assert.True(Ach.IsUnlockedAchievement(1));

		Fall();
		bool achieved;
		uint cur, max;
		Assert.True(RailStub.GetAchievement("ACH_DEATH_FALL", out achieved, out cur, out max) && achieved);
		Assert.Equal(3, RailStat(T_AchievementMgr.STATS_DEATH_CNT_FALL));
		Assert.Equal(1, RailStat(T_AchievementMgr.STATS_DEATH_CNT_ALL));
		T_PlatformSDKMgr.MakeAchievementByID(4);
		Assert.Equal(1, LogCount("MakeAchievementByID success id = 4"));

		// progress is kept by the platform at once
		Ach.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED);
		Assert.True(RailStub.GetAchievement("ACH_TRIGGER_BED", out achieved, out cur, out max));
		Assert.False(achieved);
		Assert.Equal(1u, cur);
		Assert.Equal(3u, max);

		mgr.LoadNexLevel();
		Frames(3);
		Assert.Equal(1, RailStat(T_AchievementMgr.STATS_TRIGGER_BED_CNT));
		AssertFirstClearOf10000(RailStat);

		// the platform goes offline: the game ends and stores what was only set
		Ach.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED);
		Assert.Equal(1, RailStat(T_AchievementMgr.STATS_TRIGGER_BED_CNT));
		RailStub.PostSystemState(ERailSystemState.kSystemStatePlatformOffline);
		Frames();
		Assert.True(UnityHost.QuitRequested);
		Assert.Equal(2, RailStat(T_AchievementMgr.STATS_TRIGGER_BED_CNT));
		// Unity destroys the managers as it quits: the Rail client is shut down then
		Assert.True(RailStub.Initialized);
		UnityEngine.Object.Destroy(Singleton<T_RailMgr>.Instance.gameObject);
		Frames();
		Assert.False(RailStub.Initialized);
		AssertNoErrors();
	}

	// No Rail client: the game ends; with no data received the game's calls are skipped.
	[Fact]
	public void RailNotRunningEndsTheGame()
	{
		T_GameMgr mgr = Start(ePlatformSDKType.E_PLATFORM_RAIL, () => RailStub.SetInitialResult(false));
		Assert.True(UnityHost.QuitRequested);
		Fall();
		mgr.LoadNexLevel();
		Frames(3);
		AssertNoErrors();
	}

	[Fact]
	public void WithoutPlatformTheSaveKeepsAchievementsAndCounters()
	{
		DataInfo save = new DataInfo();
		save.m_iCurLevelID = 10000;
		save.m_iDeathCnt = 7;
		save.m_iDeathByFallCnt = 2;
		save.m_iTriggerBedCnt = 2;
		save.m_strFinishedAchievements = "1";
		Directory.CreateDirectory(Path.GetDirectoryName(T_ConfigMgr.GetSaveFilePath()));
		File.WriteAllText(T_ConfigMgr.GetSaveFilePath(), JsonMapper.ToJson(save));

		StartAtLevel();
		Fall();
		Ach.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED);
		// ACH_CLEARANCE is already unlocked, ACH_DEATH_LESS needs <= 5 deaths
		Ach.onLevelClearance();

		DataInfo saved = Singleton<T_ConfigMgr>.Instance.GetSaveDataByFile();
		Assert.Equal("1,4,12", saved.m_strFinishedAchievements);
		Assert.Equal(8, saved.m_iDeathCnt);
		Assert.Equal(3, saved.m_iDeathByFallCnt);
		Assert.Equal(3, saved.m_iTriggerBedCnt);
		AssertNoErrors();
	}
}
