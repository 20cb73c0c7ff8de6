/*
 * Starts single levels and checks each level's own scripted sequence. The sequences are seating
 * the player, credits then closet, tree growth and trail ride, the talk that reveals shadow and
 * doors, the scale platform leading to the next level, and doors opening after five talks. Level
 * parts are reached through LevelPart, and contacts arrive by SendMessage with the player's
 * collider. Timed steps use WaitFor with a deadline, so a slow sequence fails on timeout instead
 * of hanging.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each level's script on its own level (and CameraTree's messages on Level_2010).
public class LevelScriptTests : GameScene
{
	/// <summary>
	/// Delivers an enter message with the player's collider straight to the named part, with no
	/// physics step.
	/// </summary>
	static void Enter(string path) { LevelPart(path).SendMessage("OnTriggerEnter2D", PlayerCollider()); }

	static Text Thanks()
	{
		// includeInactive is true so the credit text is found while hidden; Array.Find returns
		// null if no Text has that name.
		return Array.Find(T_LevelMgr.m_canvas.GetComponentsInChildren<Text>(true), t => t.name == "SpecialThanks");
	}

	[Fact]
	public void Lv10000SeatsThePlayer()
	{
		StartAtLevel();
		Frames();
		// The first Animator under the player must have Sit set one frame after the start level
		// loads.
		Assert.True(T_LevelMgr.m_playerInst.GetComponentInChildren<Animator>().GetBool("Sit"));
		AssertNoErrors();
	}

	[Fact]
	public void Lv11000PlaysTheCreditsThenShowsTheCloset()
	{
		StartAtLevel(11000);
		GameObject closet = LevelPart("Closet");
		Text thanks = Thanks();
		Assert.False(closet.activeSelf);
		Assert.True(thanks.gameObject.activeSelf);
		Assert.Equal(Words(4001), thanks.text);
		// Each step gets three seconds; the closet appears only once the credit text has gone.
		Assert.True(WaitFor(() => thanks.text == Words(4002), 3f));
		Assert.True(thanks.gameObject.activeSelf);
		Assert.False(closet.activeSelf);
		Assert.True(WaitFor(() => closet.activeSelf, 3f));
		Assert.False(thanks.gameObject.activeSelf);
		// Finishing the credits also unlocks achievement 1.
		Assert.True(Singleton<T_AchievementMgr>.Instance.IsUnlockedAchievement(1));
		AssertNoErrors();
	}

	[Fact]
	public void Lv2010GrowsTheTreeThenRidesTheTrail()
	{
		StartAtLevel(2010);
		GameObject player = T_LevelMgr.m_playerInst, steps = LevelPart("BouncySteps"), treeCam = LevelPart("TreeCamera"), trailCam = LevelPart("TrailCamera");
		Transform follow = T_LevelMgr.m_cameraFollowInst.transform, trail = LevelPart("Trail/Player_trail").transform;
		// Before growing, the steps, the collection group and the sprout are all inactive.
		Assert.False(steps.activeSelf || LevelPart("TriggerCollectionG").activeSelf || LevelPart("sproutAnim").activeSelf);

		Enter("GrowTrigger");
		Assert.True(treeCam.activeSelf && LevelPart("Tree_anim").activeSelf && LevelPart("sproutAnim").activeSelf);
		Enter("GrowTrigger"); // once: no trail
		Frames(30);
		// Thirty frames after the repeated enter the player still has no parent.
		Assert.Null(player.transform.parent);
		// The tree camera's animation end is sent by hand; it must close the camera and sprout and
		// open the steps and collection group.
		treeCam.SendMessage("onAnimationEnd");
		Assert.False(treeCam.activeSelf || LevelPart("sproutAnim").activeSelf);
		Assert.True(steps.activeSelf && LevelPart("TriggerCollectionG").activeSelf);

		// Read before the ride so the test can check the player lands exactly there once parented.
		Vector3 trailPos = trail.position;
		Enter("TriggerCollectionG/TrailTrigger");
		// Within a second the player is parented to Player_trail, kinematic, and the follow camera
		// sits at the trail camera.
		Assert.True(WaitFor(() => player.transform.parent == trail, 1f));
		Assert.Equal(trailPos, player.transform.position);
		Assert.True(player.GetComponent<Rigidbody2D>().isKinematic && trailCam.activeSelf && LevelPart("Trail").activeSelf);
		Assert.Equal(trailCam.transform.position, follow.position);

		Frames(10);
		// After the trail end the player is unparented and dynamic again; the follow camera keeps
		// the trail camera's position.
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
		Assert.False(shadow.activeSelf || LevelPart("DoorPlayer").activeSelf || LevelPart("DoorShadow").activeSelf);
		Assert.False(LevelPart("MiddleClip/SpotLight").activeSelf || LevelPart("BGLight").activeSelf || LevelPart("Particle").activeSelf);
		Assert.True(LevelPart("BGDark").activeSelf);
		// Placed at x 2.5 so the shadow's appearance at the same x can be checked.
		T_LevelMgr.m_playerInst.transform.position = new Vector3(2.5f, 0.5f, 0f);

		Enter("NPC");
		// The talk gets up to 20 s to finish.
		Assert.True(WaitFor(() => shadow.activeSelf, 20f));
		Assert.Equal(2.5f, shadow.transform.position.x);
		Assert.True(LevelPart("DoorPlayer").activeSelf && LevelPart("DoorShadow").activeSelf);
		AssertNoErrors();
	}

	[Fact]
	public void Lv20500ExplodesAfterTheScaleAndLoadsTheNextLevel()
	{
		StartAtLevel(20500);
		GameObject platform = LevelPart("ScalePlatform"), sun = LevelPart("SunEffect"), shadow = T_LevelMgr.m_shadowInst;
		// The collision starts the scale; within 3 s the sun effect shows and the x scale is 0.3
		// to three decimals.
		platform.SendMessage("OnCollisionEnter2D", new Collision2D(PlayerCollider()));
		Assert.True(WaitFor(() => sun.activeSelf, 3f));
		Assert.Equal(0.3f, platform.transform.localScale.x, 3);
		Assert.True(shadow.activeSelf);
		// Then the shadow vanishes within 2.5 s, three TransferBezier curves exist, and Lv20501 is
		// loaded within 8 s.
		Assert.True(WaitFor(() => !shadow.activeSelf, 2.5f));
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<TransferBezier>().Length);
		Assert.True(WaitFor(() => Singleton<T_GameMgr>.Instance.getCurLevelID() == 20501, 8f));
		AssertNoErrors();
	}

	[Fact]
	public void Lv20501OpensTheDoorAfterFiveTalks()
	{
		StartAtLevel(20501);
		GameObject doors = LevelPart("DoorGroup");
		Assert.False(doors.activeSelf);
		// The doors stay shut before each talk, each NPC shows its Done part at once, and only the
		// fifth talk opens them.
		for (int i = 0; i < 5; i++)
		{
			Assert.False(doors.activeSelf);
			Enter("NPC" + i);
			Assert.True(LevelPart("NPC" + i + "Done").activeSelf);
		}
		Assert.True(doors.activeSelf);
		AssertNoErrors();
	}
}
