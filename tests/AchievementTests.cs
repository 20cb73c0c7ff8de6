/*
 * Exercises T_AchievementMgr by feeding it falls, triggers, deaths, item pickups, clearances and
 * mask-clearance events, then reads the outcome three ways: IsUnlockedAchievement, the
 * comma-separated id list in the save data, and RailSDK.RailStub's progress for the platform
 * achievement. Each test starts a level through StartAtLevel, sometimes seeds counters with
 * initAchievement, and ends with AssertNoErrors. Together they show that each rule unlocks once,
 * that counts past a threshold change nothing, and that the saved list keeps the order of
 * unlocking.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// T_AchievementMgr's rules, the unlocked list in the save, the pop-up, per-level records.
public class AchievementTests : GameScene
{
	/// <summary>
	/// Looked up again on every access rather than cached in a field, so each test talks to
	/// whatever manager the current scene holds.
	/// </summary>
	static T_AchievementMgr Achievements { get { return Singleton<T_AchievementMgr>.Instance; } }
	/// <summary>
	/// Fetched anew on each call, so an assertion made after an action sees the save data as that
	/// action left it.
	/// </summary>
	static DataInfo Save() { return Singleton<T_ConfigMgr>.Instance.GetSaveDataByFile(); }

	// The unlocked ids as saved.
	static int[] Saved()
	{
		// RemoveEmptyEntries makes an empty list give an empty array instead of failing in
		// int.Parse; the ids keep their saved order, which the tests compare as unlock order.
		return Save().m_strFinishedAchievements.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
	}

	static void AssertUnlocked(bool unlocked, params int[] ids)
	{
		// The message names the id, so a failure in a call with several ids shows which one broke.
		foreach (int id in ids)
			Assert.True(unlocked == Achievements.IsUnlockedAchievement(id), "achievement " + id);
	}

	static void Fall()
	{
		// Enter then exit on the level's death field, so the player is outside again and the next
		// Fall counts as a new entry; the four seconds let each fall play out before the next.
		GameObject field = T_LevelMgr.m_levelInst.transform.Find("DeadFieldPlayer").gameObject;
		field.SendMessage("OnTriggerEnter2D", PlayerCollider());
		field.SendMessage("OnTriggerExit2D", PlayerCollider());
		Seconds(4f);
	}

	// The platform's state of an achievement: progress, or unlocked.
	static bool RailUnlocked(string name, out uint progress)
	{
		bool achieved;
		uint max;
		// The call itself must succeed; achieved and progress are read back, and max is not used.
		Assert.True(RailSDK.RailStub.GetAchievement(name, out achieved, out progress, out max));
		return achieved;
	}

	[Fact]
	public void FallsUnlockTheirAchievementOnceWithProgress()
	{
		// Started on the Rail platform type so the fall count also reaches RailSDK.RailStub as
		// progress.
		StartAtLevel(20500, ePlatformSDKType.E_PLATFORM_RAIL);
		Fall();
		Fall();
		// Two falls: count 2, achievement 4 still locked, and the platform holds progress 2
		// without marking it achieved.
		Assert.Equal(2, Achievements.getDeathCnt());
		AssertUnlocked(false, 4);
		uint progress;
		Assert.False(RailUnlocked("ACH_DEATH_FALL", out progress));
		Assert.Equal(2u, progress);

		// The third fall crosses the threshold: 4 unlocks, is saved, is achieved on the platform,
		// and the Hud pop-up title shows localized words 3007.
		Fall();
		AssertUnlocked(true, 4);
		Assert.Equal(new int[] { 4 }, Saved());
		Assert.True(RailUnlocked("ACH_DEATH_FALL", out progress));
		string title;
		Singleton<T_ConfigMgr>.Instance.GetLocalizedWordsByID(3007, out title);
		Assert.Equal(title, Singleton<T_UIMgr>.Instance.GetPanel("Hud").transform.Find("Achievement/Title").GetComponent<Text>().text);

		// A fourth fall leaves the saved list at just 4, so an unlocked achievement is not added
		// twice.
		Fall();
		Assert.Equal(new int[] { 4 }, Saved());
		AssertNoErrors();
	}

	[Fact]
	public void TriggerDeathAndCollectCountsUnlockAtTheirThresholds()
	{
		StartAtLevel(20500);
		T_AchievementMgr am = Achievements;
		T_ItemMgr items = Singleton<T_ItemMgr>.Instance;
		am.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED);
		am.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED);
		am.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BOOK);
		// After this loop the counts are bed 2, book 1, trap 2, monster 2 and item 2 twice, each
		// one short of what the ids below need.
		for (int i = 0; i < 2; i++)
		{
			am.onDeathByType(eDeathType.E_DEATH_TRAP);
			am.onDeathByType(eDeathType.E_DEATH_MONSTER);
			items.onGetItem(2);
		}
		AssertUnlocked(false, 12, 13, 5, 6, 3, 11, 14, 2);

		// A second book alone unlocks 13 and nothing else.
		am.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BOOK);
		AssertUnlocked(true, 13);
		AssertUnlocked(false, 12);
		// Third bed and third trap death: 12 and 5 unlock, while 6 waits for its own third count.
		am.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED);
		am.onDeathByType(eDeathType.E_DEATH_TRAP);
		AssertUnlocked(true, 12, 5);
		AssertUnlocked(false, 6);
		am.onDeathByType(eDeathType.E_DEATH_MONSTER);
		items.onGetItem(2);
		AssertUnlocked(true, 6, 3);
		AssertUnlocked(false, 2, 11, 14);
		// Item 1 together with the bear and mirror triggers completes 2, 11 and 14.
		items.onGetItem(1);
		am.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BEAR);
		am.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_MIRROR);
		AssertUnlocked(true, 2, 11, 14);

		// Counts beyond their thresholds add nothing, and the saved list is in unlock order (13
		// before 12), not id order.
		am.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED);
		items.onGetItem(2);
		Assert.Equal(new int[] { 13, 12, 5, 6, 3, 2, 11, 14 }, Saved());
		AssertNoErrors();
	}

	[Fact]
	public void ClearanceFewDeathsAndMistRules()
	{
		StartAtLevel();
		// Seeded with 6 deaths, reaching 11000 unlocks 1 but not 7; reseeded with 5, a clearance
		// unlocks 7, so 5 deaths passes that rule and 6 does not.
		DataInfo many = new DataInfo { m_iDeathCnt = 6 };
		Achievements.initAchievement(ref many);
		// reaching 11000 counts as a clearance (Lv11000Controller)
		LoadLevel(11000);
		AssertUnlocked(true, 1);
		AssertUnlocked(false, 7);
		DataInfo few = new DataInfo { m_iDeathCnt = 5 };
		Achievements.initAchievement(ref few);
		Achievements.onLevelClearance();
		AssertUnlocked(true, 7);

		// the first fog level cleared, then every one of the MistList
		TriggerEvent cleared = new TriggerEvent(TriggerEvent.EVENT_LEVEL_MASK_CLEARANCE, 0, 0);
		// The event carries zeros, so the level recorded is the current one; a second dispatch in
		// 11000 records nothing new and leaves 9 locked.
		Singleton<T_EventMgr>.Instance.dispatchEvent(cleared);
		AssertUnlocked(true, 8);
		Singleton<T_EventMgr>.Instance.dispatchEvent(cleared);
		AssertUnlocked(false, 9);
		Assert.Equal("11000", Save().m_strClearedMistLevels);
		// Once 20501 is cleared too, the record lists both, comma-separated in clearance order,
		// and 9 unlocks.
		LoadLevel(20501);
		Singleton<T_EventMgr>.Instance.dispatchEvent(cleared);
		AssertUnlocked(true, 9);
		Assert.Equal("11000,20501", Save().m_strClearedMistLevels);
		Assert.Equal(new int[] { 1, 7, 8, 9 }, Saved());
		AssertNoErrors();
	}

	// The first mist achievement came back from the platform: the first fog level is still recorded.
	[Fact]
	public void FirstMistLevelIsRecordedWhenItsAchievementIsAlreadyUnlocked()
	{
		StartAtLevel();
		// initAchievement takes 8 from this data as already unlocked before any fog level has been
		// cleared.
		DataInfo restored = new DataInfo { m_strFinishedAchievements = "8" };
		Achievements.initAchievement(ref restored);
		TriggerEvent cleared = new TriggerEvent(TriggerEvent.EVENT_LEVEL_MASK_CLEARANCE, 0, 0);
		LoadLevel(11000);
		Singleton<T_EventMgr>.Instance.dispatchEvent(cleared);
		LoadLevel(20501);
		Singleton<T_EventMgr>.Instance.dispatchEvent(cleared);
		AssertUnlocked(true, 9);
		Assert.Equal("11000,20501", Save().m_strClearedMistLevels);
		AssertNoErrors();
	}

	[Fact]
	public void LevelRecordsKeepMinAndMaxDeathsAndTimes()
	{
		StartAtLevel(20500);
		Achievements.onDeathByType(eDeathType.E_DEATH_TRAP);
		Achievements.onDeathByType(eDeathType.E_DEATH_TRAP);
		// Each death raises the current level's count; this is the count the records below take
		// when the level ends.
		Assert.Equal(2, Achievements.GetCurLevelDeathCnt());
		Seconds(4.5f);
		// Cast to int, matching the whole-number Times compared in the records below.
		int slow = (int)Singleton<T_LevelMgr>.Instance.GetCurLevelLastingTime();
		Singleton<T_GameMgr>.Instance.LoadNexLevel();
		Frames(3);
		Assert.Equal(20501, Singleton<T_GameMgr>.Instance.getCurLevelID());

		// Back at 20500 the per-level count starts again from 0, and a shorter stay gives a
		// smaller time.
		LoadLevel(20500);
		Assert.Equal(0, Achievements.GetCurLevelDeathCnt());
		Seconds(2.5f);
		int fast = (int)Singleton<T_LevelMgr>.Instance.GetCurLevelLastingTime();
		Assert.True(fast < slow);
		Singleton<T_GameMgr>.Instance.LoadNexLevel();
		Frames(3);

		// 20500 was played twice, so each record keeps an extreme: 0 and 2 deaths, the fast and
		// the slow time.
		DataInfo save = Save();
		Assert.Equal(0, save.DeathInfosMin.Single(i => i.LevelID == 20500).Count);
		Assert.Equal(2, save.DeathInfosMax.Single(i => i.LevelID == 20500).Count);
		Assert.Equal(fast, save.TimeLastingInfosMin.Single(i => i.LevelID == 20500).Times);
		Assert.Equal(slow, save.TimeLastingInfosMax.Single(i => i.LevelID == 20500).Times);
		AssertNoErrors();
	}
}
