/*
 * Drives the HUD panel through the level manager and checks what it shows: the light counter, fog
 * rate, deaths, star bar, screen fade, queued achievement pop-ups, credits and level title. Each
 * test starts a level through the GameScene base. It then pokes level parts or manager methods,
 * advances simulated time with Frames or Seconds, and reads HUD children by path under the panel
 * named Hud. Every test ends with AssertNoErrors, so an error logged during the run fails it even
 * when the visible checks pass.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The HUD (UIHudController / UIHudView) as T_LevelMgr drives it.
public class HudTests : GameScene
{
	// Counts the events it listens to (T_EventMgr calls the named method by SendMessage).
	class EventCounter : MonoBehaviour
	{
		/// <summary>
		/// Number of times OnEvent was invoked, compared against how many fade ends the test
		/// expects.
		/// </summary>
		public int m_iCount;
		void OnEvent() { m_iCount++; }
	}

	/// <summary>
	/// Looks the path up under the Hud panel on every call, so a renamed or moved child makes the
	/// caller's next member access throw.
	/// </summary>
	static Transform Hud(string path) { return Singleton<T_UIMgr>.Instance.GetPanel("Hud").transform.Find(path); }
	static string HudText(string path) { return Hud(path).GetComponent<Text>().text; }

	[Fact]
	public void HudShowsLightsFogRateDeathsAndStarBar()
	{
		// The asserts expect Lv20501 to start with 0/1 lights, a visible fog rate at 0%, zero
		// deaths and the star bar hidden.
		StartAtLevel(20501);
		Assert.Equal("0/1", HudText("LightUI/LightTxt"));
		Assert.True(Hud("MaskRate").gameObject.activeSelf);
		Assert.Equal("0%", HudText("MaskRate/RateValueTxt"));
		Assert.Equal("0", HudText("MaskRate/DeathValueTxt"));
		Assert.False(Hud("StarBar").gameObject.activeSelf);

		// The player's collider goes straight to the trigger by SendMessage, so no physics step is
		// needed; the text is read two frames later.
		T_LevelMgr.m_levelInst.transform.Find("TriggerLight").SendMessage("OnTriggerEnter2D", PlayerCollider());
		Frames(2);
		Assert.Equal("1/1", HudText("LightUI/LightTxt"));
		// One touch of the dead field must raise the death count to 1 within a single frame.
		T_LevelMgr.m_levelInst.transform.Find("DeadFieldPlayer").SendMessage("OnTriggerEnter2D", PlayerCollider());
		Frames();
		Assert.Equal("1", HudText("MaskRate/DeathValueTxt"));

		// fogless level: no rate; light-drain level: the star bar shows the light left
		LoadLevel(2010);
		Assert.False(Hud("MaskRate").gameObject.activeSelf);
		Slider bar = Hud("StarBar").GetComponent<Slider>();
		Assert.True(bar.gameObject.activeSelf);
		// After one second the slider must hold a nonzero value no greater than 100.
		Seconds(1f);
		Assert.InRange(bar.value, 1f, 100f);
		AssertNoErrors();
	}

	[Fact]
	public void ScreenFadeRunsBothWaysAndSendsItsEnd()
	{
		StartAtLevel();
		// Registered before the level load, so the fade that runs when Lv20501 starts is counted
		// too.
		EventCounter ends = new GameObject("FadeEnds").AddComponent<EventCounter>();
		Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_SCREEN_FADE_END, ends.gameObject, "OnEvent");

		// Lv20501 fades in from white at its start
		LoadLevel(20501);
		RawImage fade = Hud("RawImage").GetComponent<RawImage>();
		Assert.True(fade.gameObject.activeSelf);
		// Above 0.9 just after loading, partway at 0.7 s, and no end event yet.
		Assert.True(fade.color.a > 0.9f);
		Seconds(0.7f);
		Assert.InRange(fade.color.a, 0.01f, 0.9f);
		Assert.Equal(0, ends.m_iCount);
		// By 1.7 s the fade image is off and exactly one end event has been sent.
		Seconds(1f);
		Assert.False(fade.gameObject.activeSelf);
		Assert.Equal(1, ends.m_iCount);

		// to white; a fade asked for meanwhile is ignored
		Singleton<T_LevelMgr>.Instance.PlayeScreenFadeToShow();
		Seconds(0.7f);
		Assert.InRange(fade.color.a, 0.1f, 0.99f);
		// Alpha is recorded mid-fade; one frame after PlayScreenFadeToHide it has still risen, so
		// the running fade was not reversed.
		float alpha = fade.color.a;
		Singleton<T_LevelMgr>.Instance.PlayScreenFadeToHide();
		Frames();
		Assert.True(fade.color.a > alpha);
		Seconds(1f);
		// The finished fade leaves alpha at exactly 1, and the count of 2 shows the ignored
		// request sent no end of its own.
		Assert.Equal(1f, fade.color.a);
		Assert.False(fade.gameObject.activeSelf);
		Assert.Equal(2, ends.m_iCount);
		AssertNoErrors();
	}

	[Fact]
	public void AchievementPopUpsPlayOneAfterAnother()
	{
		StartAtLevel(20500);
		T_AchievementMgr achievements = Singleton<T_AchievementMgr>.Instance;
		Transform popUp = Hud("Achievement");
		Assert.False(popUp.gameObject.activeSelf);

		achievements.onTriggerByType(eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BEAR);		// 11
		Frames();
		Assert.True(popUp.gameObject.activeSelf);
		// Both texts are compared with localized words looked up by the test, so the check follows
		// whatever the tables hold.
		Assert.Equal(Words(3021), HudText("Achievement/Title"));
		Assert.Equal(Words(3022), HudText("Achievement/Content"));

		// shown 3 s, then its closing clip; a later unlock waits, its end
		// (EVENT_ACHIEVEMENT_MOVIE_END) plays the next
		Seconds(2f);
		// Sent two seconds into the first pop-up, so the new unlock has to wait instead of
		// replacing it.
		for (int i = 0; i < 3; i++)
			achievements.onDeathByType(eDeathType.E_DEATH_TRAP);							// 5 at the third
		// One second finishes the 3 s display, then a clip length for the closing clip; by then
		// the queued pop-up is showing.
		Seconds(1f + Program.ClipSeconds);
		Assert.True(popUp.gameObject.activeSelf);
		Assert.Equal(Words(3009), HudText("Achievement/Title"));
		// The content's /param placeholder is expected to be filled with 3.
		Assert.Equal(Words(3010).Replace("/param", "3"), HudText("Achievement/Content"));
		// Another 3 s plus a clip empties the queue; six more seconds confirm nothing else pops
		// up.
		Seconds(3f + Program.ClipSeconds);
		Assert.False(popUp.gameObject.activeSelf);
		Seconds(6f);
		Assert.False(popUp.gameObject.activeSelf);
		AssertNoErrors();
	}

	[Fact]
	public void SpecialThanksInTurnAndLevelTitle()
	{
		StartAtLevel(11000);
		Transform thanks = Hud("SpecialThanks");
		Transform closet = T_LevelMgr.m_levelInst.transform.Find("Closet");
		// Lv11000 plays its credits one per EVENT_SPECIAL_THANKS_END; one asked for meanwhile is ignored
		Assert.True(thanks.gameObject.activeSelf);
		Assert.Equal(Words(4001), HudText("SpecialThanks"));
		// Asked while a credit is up: the text stays on the first credit and the closet stays
		// hidden.
		Singleton<T_LevelMgr>.Instance.PlaySpecialThanksByID(4002);
		Assert.Equal(Words(4001), HudText("SpecialThanks"));
		Assert.False(closet.gameObject.activeSelf);
		// Each credit lasts one clip length; after two the panel is off and the closet appears.
		Seconds(Program.ClipSeconds);
		Assert.True(thanks.gameObject.activeSelf);
		Assert.Equal(Words(4002), HudText("SpecialThanks"));
		Seconds(Program.ClipSeconds);
		Assert.False(thanks.gameObject.activeSelf);
		Assert.True(closet.gameObject.activeSelf);

		Assert.False(Hud("LevelTitle").gameObject.activeSelf);
		// The title shows at once, with no frame advanced.
		Singleton<T_LevelMgr>.Instance.ShowLevelTips();
		Assert.True(Hud("LevelTitle").gameObject.activeSelf);
		Assert.Equal(Words(2101), HudText("LevelTitle"));
		AssertNoErrors();
	}
}
