using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameScene
{
	[Fact]
	public void SplashEndsInTheDefaultLevel()
	{
		T_GameMgr mgr = Boot();
		Frames();
		Assert.NotNull(T_SplashMgr.m_canvas);
		// the warning first, then the logo with the title of the scene's language
		Assert.True(T_SplashMgr.m_warning.gameObject.activeSelf);
		Assert.False(T_SplashMgr.m_opening.gameObject.activeSelf);
		Assert.True(T_SplashMgr.m_LOGOCHN.gameObject.activeSelf);
		Assert.False(T_SplashMgr.m_LOGOINT.gameObject.activeSelf);
		Seconds(Program.ClipSeconds);
		Assert.True(T_SplashMgr.m_opening.gameObject.activeSelf);
		for (int i = 0; i < 600 && T_LevelMgr.m_playerInst == null; i++)
			Frames();
		Assert.Equal(T_ConfigMgr.m_stGameCfg.DefaultLevelID, mgr.getCurLevelID());
		Assert.True(T_LevelMgr.m_playerInst.activeSelf);
		AssertNoErrors();
	}

	// Editor start: the level and the roles already in the scene are picked up, no splash,
	// and the level never ends.
	[Fact]
	public void EditorStartPicksUpTheLevelInTheScene()
	{
		GameObject level = (GameObject)Object.Instantiate(Resources.Load(T_LevelMgr.m_strLevelPath + "Level_20500"));
		GameObject player = (GameObject)Object.Instantiate(Resources.Load(T_LevelMgr.m_strPlayerPath));
		player.name = "PrefabPlayer";
		GameObject shadow = (GameObject)Object.Instantiate(Resources.Load(T_LevelMgr.m_strShadowPath));
		shadow.name = "PrefabPlayerShadow";
		T_GameMgr mgr = Boot();
		mgr.m_bStartByEditor = true;
		Frames(2);

		Assert.True(T_SplashMgr.m_canvas == null);
		Assert.Same(level, T_LevelMgr.m_levelInst);
		Assert.Same(player, T_LevelMgr.m_playerInst);
		Assert.Same(shadow, T_LevelMgr.m_shadowInst);
		Assert.Same(level.transform.Find(T_LevelMgr.m_strPlayerRespawnPoint), T_LevelMgr.m_playerRespawnPoint);
		Assert.Same(level.transform.Find(T_LevelMgr.m_strShadowRespawnPoint), T_LevelMgr.m_shadowRespawnPoint);

		Singleton<T_LevelMgr>.Instance.UpdatePlayerStateByTag("Player", T_LevelMgr.ePlayerWinState.E_PLAYER_ENTER_DOOR);
		Singleton<T_LevelMgr>.Instance.UpdatePlayerStateByTag("Shadow", T_LevelMgr.ePlayerWinState.E_PLAYER_ENTER_DOOR);
		Seconds(3f);
		Assert.Same(level, T_LevelMgr.m_levelInst);
		Assert.Equal(0, mgr.getCurLevelID());
		AssertNoErrors();
	}

	// UpdateLanguage switches the splash title and the words the game shows.
	[Fact]
	public void LanguageSwitchesLogoAndWords()
	{
		T_GameMgr mgr = Boot();
		mgr.m_bSplashWithWarning = false;
		Frames();
		Assert.True(T_SplashMgr.m_LOGOCHN.gameObject.activeSelf);
		mgr.UpdateLanguage("INT");
		Assert.False(T_SplashMgr.m_LOGOCHN.gameObject.activeSelf);
		Assert.True(T_SplashMgr.m_LOGOINT.gameObject.activeSelf);

		for (int i = 0; i < 600 && T_LevelMgr.m_playerInst == null; i++)
			Frames();
		// the opening drama of the first level, in the new language
		UIBaseController drama = Singleton<T_UIMgr>.Instance.GetPanel("FullScreenDrama");
		Assert.Equal("Prologue", drama.transform.Find("Title").GetComponent<Text>().text);
		AssertNoErrors();
	}
}
