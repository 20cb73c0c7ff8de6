using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 26: each level's script on its own level (and CameraTree's messages on Level_2010).
public class LevelScriptTests : GameScene
{
	static Collider2D Col(GameObject role) { return role.transform.Find("PosAndScale").GetComponent<Collider2D>(); }
	static GameObject Part(string path) { return T_LevelMgr.m_levelInst.transform.Find(path).gameObject; }
	static void Enter(string path) { Part(path).SendMessage("OnTriggerEnter2D", Col(T_LevelMgr.m_playerInst)); }

	static bool Until(Func<bool> done, float seconds)
	{
		for (int i = 0; i * UnityHost.FrameTime < seconds && !done(); i++)
			Frames();
		return done();
	}

	static Text Thanks()
	{
		return Array.Find(T_LevelMgr.m_canvas.GetComponentsInChildren<Text>(true), t => t.name == "SpecialThanks");
	}

	static string Words(int id)
	{
		string words;
		Assert.True(Singleton<T_ConfigMgr>.Instance.GetLocalizedWordsByID(id, out words));
		return words;
	}

	[Fact]
	public void Lv10000SeatsThePlayer()
	{
		StartAtLevel();
		Frames();
		Assert.True(T_LevelMgr.m_playerInst.GetComponentInChildren<Animator>().GetBool("Sit"));
		AssertNoErrors();
	}

	[Fact]
	public void Lv11000PlaysTheCreditsThenShowsTheCloset()
	{
		StartAtLevel(11000);
		GameObject closet = Part("Closet");
		Text thanks = Thanks();
		Assert.False(closet.activeSelf);
		Assert.True(thanks.gameObject.activeSelf);
		Assert.Equal(Words(4001), thanks.text);
		Assert.True(Until(() => thanks.text == Words(4002), 3f));
		Assert.True(thanks.gameObject.activeSelf);
		Assert.False(closet.activeSelf);
		Assert.True(Until(() => closet.activeSelf, 3f));
		Assert.False(thanks.gameObject.activeSelf);
		Assert.True(Singleton<T_AchievementMgr>.Instance.IsUnlockedAchievement(1));
		AssertNoErrors();
	}

	[Fact]
	public void Lv2010GrowsTheTreeThenRidesTheTrail()
	{
		StartAtLevel(2010);
		GameObject player = T_LevelMgr.m_playerInst, steps = Part("BouncySteps"), treeCam = Part("TreeCamera"), trailCam = Part("TrailCamera");
		Transform follow = T_LevelMgr.m_cameraFollowInst.transform, trail = Part("Trail/Player_trail").transform;
		Assert.False(steps.activeSelf || Part("TriggerCollectionG").activeSelf || Part("sproutAnim").activeSelf);

		Enter("GrowTrigger");
		Assert.True(treeCam.activeSelf && Part("Tree_anim").activeSelf && Part("sproutAnim").activeSelf);
		Enter("GrowTrigger"); // once: no trail
		Frames(30);
		Assert.Null(player.transform.parent);
		treeCam.SendMessage("onAnimationEnd");
		Assert.False(treeCam.activeSelf || Part("sproutAnim").activeSelf);
		Assert.True(steps.activeSelf && Part("TriggerCollectionG").activeSelf);

		Vector3 trailPos = trail.position;
		Enter("TriggerCollectionG/TrailTrigger");
		Assert.True(Until(() => player.transform.parent == trail, 1f));
		Assert.Equal(trailPos, player.transform.position);
		Assert.True(player.GetComponent<Rigidbody2D>().isKinematic && trailCam.activeSelf && Part("Trail").activeSelf);
		Assert.Equal(trailCam.transform.position, follow.position);

		Frames(10);
		trailCam.SendMessage("onTrailAnimationEnd");
		Assert.Null(player.transform.parent);
		Assert.False(player.GetComponent<Rigidbody2D>().isKinematic || trailCam.activeSelf);
		Assert.Equal(trailCam.transform.position, follow.position);
		AssertNoErrors();
	}

	[Fact]
	public void Lv20000ShowsShadowAndDoorsWhenTheTalkEnds()
	{
		StartAtLevel(20000);
		GameObject shadow = T_LevelMgr.m_shadowInst;
		Assert.False(shadow.activeSelf || Part("DoorPlayer").activeSelf || Part("DoorShadow").activeSelf);
		Assert.False(Part("MiddleClip/SpotLight").activeSelf || Part("BGLight").activeSelf || Part("Particle").activeSelf);
		Assert.True(Part("BGDark").activeSelf);
		T_LevelMgr.m_playerInst.transform.position = new Vector3(2.5f, 0.5f, 0f);

		Enter("NPC");
		Assert.True(Until(() => shadow.activeSelf, 20f));
		Assert.Equal(2.5f, shadow.transform.position.x);
		Assert.True(Part("DoorPlayer").activeSelf && Part("DoorShadow").activeSelf);
		AssertNoErrors();
	}

	[Fact]
	public void Lv20500ExplodesAfterTheScaleAndLoadsTheNextLevel()
	{
		StartAtLevel(20500);
		GameObject platform = Part("ScalePlatform"), sun = Part("SunEffect"), shadow = T_LevelMgr.m_shadowInst;
		platform.SendMessage("OnCollisionEnter2D", new Collision2D(Col(T_LevelMgr.m_playerInst)));
		Assert.True(Until(() => sun.activeSelf, 3f));
		Assert.Equal(0.3f, platform.transform.localScale.x, 3);
		Assert.True(shadow.activeSelf);
		Assert.True(Until(() => !shadow.activeSelf, 2.5f));
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<TransferBezier>().Length);
		Assert.True(Until(() => Singleton<T_GameMgr>.Instance.getCurLevelID() == 20501, 8f));
		AssertNoErrors();
	}

	[Fact]
	public void Lv20501OpensTheDoorAfterFiveTalks()
	{
		StartAtLevel(20501);
		GameObject doors = Part("DoorGroup");
		Assert.False(doors.activeSelf);
		for (int i = 0; i < 5; i++)
		{
			Assert.False(doors.activeSelf);
			Enter("NPC" + i);
			Assert.True(Part("NPC" + i + "Done").activeSelf);
		}
		Assert.True(doors.activeSelf);
		AssertNoErrors();
	}
}
