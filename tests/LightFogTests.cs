using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class LightFogTests : GameScene
{
	static string Hud(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	[Fact]
	public void HeldTriggerLightsTheLampAndOpensTheDoors()
	{
		StartAtLevel(11000);
		GameObject lamp = LevelPart("TriggerLight");
		Light light = lamp.GetComponentInChildren<Light>();
		Assert.Equal("0/1", Hud("LightTxt"));
		Assert.False(T_LevelMgr.m_doorPlayer.activeSelf);

		lamp.SendMessage("OnTriggerEnter2D", PlayerCollider());
		Frames(3);
		Assert.False(light.enabled);
		lamp.SendMessage("OnTriggerExit2D", PlayerCollider());
		// Trigger held before the role comes in still lights it.
		CrossPlatformInputManager.SetButtonDown("Trigger");
		Frames(3);
		Assert.False(light.enabled);
		lamp.SendMessage("OnTriggerEnter2D", PlayerCollider());
		Frames();
		CrossPlatformInputManager.SetButtonUp("Trigger");
		Assert.True(light.enabled);
		Assert.Equal("LightOn", lamp.GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(lamp.transform.Find("Effect").gameObject.activeSelf);
		Assert.Equal("1/1", Hud("LightTxt"));
		Assert.True(T_LevelMgr.m_doorPlayer.activeSelf);
		Assert.True(T_LevelMgr.m_doorShadow.activeSelf);
		AssertNoErrors();
	}

	// An automatic lamp lights only while a role is inside and the needed item is owned; once.
	[Fact]
	public void AutoLampWaitsForItsItemAndCountsOnce()
	{
		StartAtLevel();
		GameObject lamp = LevelPart("TriggerLight");
		lamp.GetComponent<TriggerLight>().m_iNeedItemID = 3;
		Light light = lamp.GetComponentInChildren<Light>();

		lamp.SendMessage("OnTriggerEnter2D", PlayerCollider());
		Frames(2);
		Assert.False(light.enabled);
		lamp.SendMessage("OnTriggerExit2D", PlayerCollider());
		Singleton<T_ItemMgr>.Instance.onGetItem(3);
		Frames(2);
		Assert.False(light.enabled);

		lamp.SendMessage("OnTriggerStay2D", PlayerCollider());
		Frames();
		Assert.True(light.enabled);
		lamp.SendMessage("OnTriggerExit2D", PlayerCollider());
		lamp.SendMessage("OnTriggerEnter2D", PlayerCollider());
		Frames(2);
		Assert.Equal("1/1", Hud("LightTxt"));
		AssertNoErrors();
	}

	// Level 2010 drains the player's light with T_GameMgr's parameters: the star bar, the small
	// light's range and the ambient intensity follow the points left.
	[Fact]
	public void LightDrainsOnIsLightDecLevel()
	{
		T_GameMgr mgr = StartAtLevel();
		mgr.m_iMaxLightPoints = 300;
		mgr.m_iMSecPerPoint = 100;
		LoadLevel(2010);
		Slider bar = GameObject.Find("StarBar").GetComponent<Slider>();
		Light small = T_LevelMgr.m_playerInst.transform.Find("Light Small").GetComponent<Light>();

		Assert.True(bar.gameObject.activeSelf);
		// 150 of 300 points, 500 ms / 100 ms = 5 points lost at the start and every half second:
		// 145 -> 48 %, two ticks later 135 -> 45 %.
		Assert.Equal(48f, bar.value);
		Seconds(1f);
		Assert.Equal(45f, bar.value);
		Assert.Equal(3f + 2f * bar.value / 100f, small.range, 3);
		Assert.Equal(2.5f + bar.value / 100f, RenderSettings.ambientIntensity, 3);

		// the drain stops when its level is left or ends at the door, and runs once on a new visit
		LoadLevel(11000);
		float ambient = RenderSettings.ambientIntensity;
		Seconds(1f);
		Assert.Equal(ambient, RenderSettings.ambientIntensity);
		LoadLevel(2010);
		bar = GameObject.Find("StarBar").GetComponent<Slider>();
		Seconds(1f);
		Assert.Equal(45f, bar.value);
		Singleton<T_LevelMgr>.Instance.UpdatePlayerStateByTag("Player", T_LevelMgr.ePlayerWinState.E_PLAYER_ENTER_DOOR);
		Seconds(1f);
		Assert.Equal(45f, bar.value);
		AssertNoErrors();
	}

	// The fog under both roles is wiped, the rate (of the level's BaseMaskRate 60) reaches the
	// HUD every 2 s, and a fully wiped fog sends the clearance event once (mist achievement).
	[Fact]
	public void FogWipedUnderRolesRateReportedAndClearance()
	{
		StartAtLevel(11000);
		Texture2D fog = (Texture2D)T_LevelMgr.m_fogInst.GetComponent<MeshRenderer>().material.GetTexture("_Alpha");
		Seconds(2.1f);
		// 80 of the 30x22 inner texels = 12 %, of base 60 = 20 %.
		Assert.Equal("20%", Hud("RateValueTxt"));
		// player (-6, 0.5) -> brush texels x 4..11, y 8..15; shadow (-6, -1.5) -> y 6..13
		Assert.True(fog.GetPixel(4, 6).a < 0.5f);
		Assert.True(fog.GetPixel(11, 15).a < 0.5f);
		Assert.Equal(1f, fog.GetPixel(12, 10).a);
		Assert.Equal(1f, fog.GetPixel(8, 16).a);
		Assert.False(Singleton<T_AchievementMgr>.Instance.isInMistClearedList(11000));

		Transform player = T_LevelMgr.m_playerInst.transform;
		foreach (float x in new float[] { -9f, -3f, 3f, 9f })
			foreach (float y in new float[] { -6f, 0f, 6f })
			{
				player.position = new Vector3(x, y, 0f);
				Frames();
			}
		Seconds(2.1f);
		Assert.Equal("166%", Hud("RateValueTxt"));
		Assert.True(Singleton<T_AchievementMgr>.Instance.isInMistClearedList(11000));
		AssertNoErrors();
	}
}
