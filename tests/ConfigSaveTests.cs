using System.IO;
using UnityEngine;
using Xunit;

public class ConfigSaveTests : GameScene
{
	// A level reached, an item picked up and its achievement unlocked are saved; a fresh
	// start (new scene, same save folder) continues there with that bag and that unlocked list.
	[Fact]
	public void FreshStartContinuesWithTheSavedLevelBagAndAchievements()
	{
		StartAtLevel(11000);
		GameObject lamp = T_LevelMgr.m_levelInst.transform.Find("Lamp").gameObject;
		lamp.SendMessage("OnTriggerEnter2D", T_LevelMgr.m_playerInst.GetComponentInChildren<Collider2D>());
		Frames();
		Assert.True(Singleton<T_AchievementMgr>.Instance.IsUnlockedAchievement(2));

		UnityHost.Reset();
		AkSoundEngine.HostReset();
		GamePrefabs.RegisterAll();
		T_GameMgr mgr = StartAtLevel();
		Frames();

		Assert.Equal(11000, mgr.getCurLevelID());
		Assert.True(Singleton<T_ItemMgr>.Instance.isItemEnough(1, 1));
		Assert.False(Singleton<T_ItemMgr>.Instance.isItemEnough(2, 1));
		Assert.False(T_LevelMgr.m_levelInst.transform.Find("Lamp").gameObject.activeSelf);
		Assert.True(Singleton<T_AchievementMgr>.Instance.IsUnlockedAchievement(2));
		Assert.False(Singleton<T_AchievementMgr>.Instance.IsUnlockedAchievement(3));
		Assert.True(Singleton<T_ConfigMgr>.Instance.IsLevelCleared(10000));
		Assert.False(Singleton<T_ConfigMgr>.Instance.IsLevelCleared(11000));
		AssertNoErrors();
	}

	// Config rules: LevelList order, IsBehindLevel, IsLevelCleared, words of each language, and
	// false for ids that don't exist; no save and a broken save read as none.
	[Fact]
	public void ConfigRules()
	{
		T_ConfigMgr cfg = Singleton<T_ConfigMgr>.Instance;
		Assert.Equal(new[] { 10000, 11000, 2010, 20000, 20500, 20501 }, cfg.getCurLevelListInfos().ConvertAll(l => l.ID));
		Assert.Equal(10000, cfg.GetFirstLevelID());
		Assert.Equal(20501, cfg.GetLastLevelID());
		Assert.Equal(0, cfg.GetLevelIDByIndex(6));
		Assert.True(cfg.IsBehindLevel(11000, 2010));
		Assert.False(cfg.IsBehindLevel(2010, 11000));
		Assert.False(cfg.IsBehindLevel(2010, 2010));
		Assert.True(cfg.IsBehindLevel(0, 10000));
		Assert.False(cfg.IsBehindLevel(10000, 12345));

		Assert.Null(cfg.GetSaveDataByFile());
		string path = T_ConfigMgr.GetSaveFilePath();
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, "{\"m_iCurLevelID\": 10000, \"m_iMax");
		Assert.Null(cfg.GetSaveDataByFile());
		// furthest level 2010; the last level was cleared (its record) and the game went round
		File.WriteAllText(path, "{\"m_iCurLevelID\": 10000, \"m_iMaxLevelID\": 2010, \"DeathInfosMin\": [{\"LevelID\": 20501, \"Count\": 0}]}");
		Assert.True(cfg.IsLevelCleared(11000));
		Assert.False(cfg.IsLevelCleared(2010));
		Assert.False(cfg.IsLevelCleared(20000));
		Assert.True(cfg.IsLevelCleared(20501));
		Assert.False(cfg.IsLevelCleared(12345));

		string words;
		cfg.UpdateLanguage("INT");
		Assert.True(cfg.GetLocalizedWordsByID(1003, out words));
		Assert.Equal("Exit", words);
		cfg.UpdateLanguage("CHN");
		Assert.True(cfg.GetLocalizedWordsByID(1003, out words));
		Assert.Equal("退出游戏", words);
		Assert.False(cfg.GetLocalizedWordsByID(99999, out words));
		Assert.Equal(string.Empty, words);

		LevelInfo level = null;
		Assert.False(cfg.GetLevelInfoByID(12345, ref level));
		AchievementInfo achievement;
		Assert.False(cfg.GetAchievementByID(99, out achievement));
		ItemInfo item = null;
		Assert.False(cfg.GetItemInfoByID(99, ref item));
		WordsSectionInfo section;
		Assert.False(cfg.GetWordsSectionInfo(5001, 9, out section));
		Assert.False(cfg.GetWordsSectionInfo(9999, 1, out section));
		Assert.True(cfg.GetWordsSectionInfo(5001, 2, out section));
		Assert.Equal(new[] { 1 }, section.NeedItemID);
	}
}
