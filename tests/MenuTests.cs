using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class MenuTests : GameScene
{
	// Esc opens and closes the pause menu (time stopped, input locked); continue, level
	// select and back, exit (the platform's stats flushed, then quit). Esc does nothing while an
	// opening drama shows.
	[Fact]
	public void PauseMenu()
	{
		StartAtLevel(0, ePlatformSDKType.E_PLATFORM_STEAM);
		Press("Esc", 2);
		Assert.Null(Panel("PanelMain"));
		Seconds(3.1f);
		Press("Submit");	// the drama closed, as a player closes it (it mutes sound events)
		Seconds(1.2f);

		LoadLevel(20500);
		Press("Esc", 2);
		Assert.NotNull(Panel("PanelMain"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, PlayerSpeedWithInput());
		Press("Esc", 2);
		Assert.Null(Panel("PanelMain"));
		Assert.Equal(1f, Time.timeScale);

		Press("Esc", 2);
		Press("Submit", 2);	// continue
		Assert.Null(Panel("PanelMain"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(PlayerSpeedWithInput() > 0f);

		Press("Esc", 2);
		int sounds = Posted("Play_ui_option");
		Press("Left", 2);	// before the first option: refused, silent
		Assert.Equal(sounds, Posted("Play_ui_option"));
		Press("Right", 2);
		Press("Submit", 2);	// level select
		Assert.Null(Panel("PanelMain"));
		Assert.NotNull(Panel("PanelLevelSelect"));
		Press("Esc", 2);	// back to the menu
		Assert.Null(Panel("PanelLevelSelect"));
		Assert.NotNull(Panel("PanelMain"));

		T_PlatformSDKMgr.UpdateDeathCnt(7);
		int stored;
		SteamBackend.GetStat(T_AchievementMgr.STATS_DEATH_CNT_ALL, out stored);
		Assert.Equal(0, stored);
		Press("Right", 2);
		Press("Right", 2);
		sounds = Posted("Play_ui_option");
		Press("Right", 2);	// past the last option: stays on exit, silent
		Assert.Equal(sounds, Posted("Play_ui_option"));
		Assert.False(UnityHost.QuitRequested);
		Press("Submit", 2);	// exit
		Assert.True(UnityHost.QuitRequested);
		SteamBackend.GetStat(T_AchievementMgr.STATS_DEATH_CNT_ALL, out stored);
		Assert.Equal(7, stored);
		AssertNoErrors();
	}

	// The strip starts at the current level, pictures for cleared levels only, moves one
	// level a button press or stick push (not while sliding), the page label follows, Submit loads.
	[Fact]
	public void LevelSelect()
	{
		StartAtLevel(11000);
		LoadLevel(2010);
		Singleton<T_UIMgr>.Instance.ShowPanel("PanelLevelSelect");
		Frames();
		UIBaseController panel = Panel("PanelLevelSelect");
		Text page = panel.transform.Find("PageText").GetComponent<Text>();
		Transform content = panel.GetComponentInChildren<ScrollRect>().content;
		Assert.Equal("3/6", page.text);
		Assert.Equal(-840f, content.localPosition.x);
		Assert.Equal(6, content.childCount);
		Assert.Equal("Screen_0_1", content.GetChild(1).GetComponent<Image>().sprite.name);
		Assert.Equal("ScreenNotOpen", content.GetChild(2).GetComponent<Image>().sprite.name);

		Press("Right");
		Press("Right");	// refused while sliding
		Assert.Equal("4/6", page.text);
		Seconds(0.4f);
		Assert.Equal(-1260f, content.localPosition.x, 3);

		CrossPlatformInputManager.SetAxis("Horizontal", -1f);
		Frames(30);
		CrossPlatformInputManager.SetAxis("Horizontal", 0f);
		Assert.Equal("3/6", page.text);
		Frames();
		CrossPlatformInputManager.SetAxis("Horizontal", -1f);
		Frames();
		CrossPlatformInputManager.SetAxis("Horizontal", 0f);
		Assert.Equal("2/6", page.text);
		Seconds(0.4f);

		Press("Submit");
		Frames(3);
		Assert.Equal(11000, Singleton<T_GameMgr>.Instance.getCurLevelID());
		Assert.Null(Panel("PanelLevelSelect"));
		AssertNoErrors();
	}
}
