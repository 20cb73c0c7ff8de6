using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class SwitchTests : GameScene
{
	static void Enter(Component c, Collider2D other) { c.SendMessage("OnTriggerEnter2D", other); }
	static void Exit(Component c, Collider2D other) { c.SendMessage("OnTriggerExit2D", other); }
	static bool On(Component c) { return c.GetComponent<Animator>().GetBool("SwitchState"); }

	static T Switch<T>(string name, GameObject target, GameObject parent = null) where T : Component
	{
		GameObject go = parent != null ? GamePrefabs.Node(name, parent) : NewLevelPiece(name);
		go.AddComponent<Animator>();
		T sw = go.AddComponent<T>();
		GamePrefabs.SetField(sw, "m_triggerTarget", target);
		return sw;
	}

	// A SwitchTarget that swaps itself for `shown`.
	static GameObject Swapper(string name, out GameObject shown, bool once = true)
	{
		GameObject go = NewLevelPiece(name);
		shown = NewLevelPiece(name + "Done");
		shown.SetActive(false);
		SwitchTarget t = go.AddComponent<SwitchTarget>();
		t.m_target = shown;
		t.m_bTriggerOnce = once;
		return go;
	}

	// Level 10000 with its opening drama closed as a player closes it (it mutes sound events).
	void StartLevel()
	{
		StartAtLevel();
		Seconds(3.1f);
		Press("Submit");
		Seconds(1.2f);
	}

	static void AssertAt(Vector3 expected, Transform t)
	{
		Assert.True((t.position - expected).magnitude < 0.01f, t.name + " at " + t.position + ", expected " + expected);
	}

	// Each switch kind, pressed by the player, turns on and triggers its targets (SwitchTargets
	// swap, the MoveTo platform goes to m_moveTarget); the holding button triggers again on release.
	[Fact]
	public void SwitchesPressedByARoleDriveTheirTargets()
	{
		StartLevel();
		GameObject doneA, doneB, doneC, doneD;
		SMButtonSwitch sw = Switch<SMButtonSwitch>("Switch", Swapper("A", out doneA));
		SMButtonSwitchTargets targets = Switch<SMButtonSwitchTargets>("Targets", null);
		targets.m_aTriggerTargets = new GameObject[] { Swapper("B", out doneB), null, Swapper("C", out doneC) };
		GameObject platform = NewLevelPiece("Platform", 0f, 2f);
		MoveToTargetPlatform mover = platform.AddComponent<MoveToTargetPlatform>();
		mover.m_fSpeed = 4f;
		mover.m_bRightAngle = true;
		SMButtonSwitchMoveTo moveTo = Switch<SMButtonSwitchMoveTo>("MoveTo", platform);
		moveTo.m_moveTarget = NewLevelPiece("Point", 4f, 5f);
		SwitchButton button = Switch<SwitchButton>("Button", Swapper("D", out doneD));
		GameObject block = NewLevelPiece("Block", 0f, 3f);
		MoveableRoadBlock roadBlock = block.AddComponent<MoveableRoadBlock>();
		// The block's end point lies under a parent away from the origin: world (0, 7).
		roadBlock.m_targetPoint = GamePrefabs.Node("BlockEnd", NewLevelPiece("BlockRail", 2f, 4f), -2f, 3f).transform;
		roadBlock.m_fMovingTime = 1.5f;
		HoldingButton holding = Switch<HoldingButton>("Holding", block);
		Frames();
		Assert.False(On(sw) || On(targets) || On(button) || On(holding));

		foreach (Component c in new Component[] { sw, targets, moveTo, button, holding })
			Enter(c, PlayerCollider());
		holding.SendMessage("OnTriggerStay2D", PlayerCollider());
		Assert.True(On(sw) && On(targets) && On(moveTo) && On(button) && On(holding));
		Assert.True(doneA.activeSelf && doneB.activeSelf && doneC.activeSelf && doneD.activeSelf);
		Assert.Equal(2, Posted("Play_sfx_button"));
		// The right-angle platform goes up first (3 units, 0.75 s), then right (4 units, 1 s); the
		// block takes its 1.5 s.
		Seconds(0.75f);
		Assert.Equal(5f, platform.transform.position.y, 2);
		Assert.InRange(platform.transform.position.x, 0f, 0.2f);
		Assert.InRange(block.transform.position.y, 4.9f, 5.2f);
		Seconds(1.1f);
		AssertAt(new Vector3(4f, 5f, 0f), platform.transform);
		AssertAt(new Vector3(0f, 7f, 0f), block.transform);

		// Releasing the holding button triggers its target again: the block goes back.
		Exit(holding, PlayerCollider());
		Assert.False(On(holding));
		Seconds(1.6f);
		AssertAt(new Vector3(0f, 3f, 0f), block.transform);
		AssertNoErrors();
	}

	// A repeat switch toggles on each entry after an exit; a once switch stays until the level's
	// pieces are reset; only roles press.
	[Fact]
	public void OnceSwitchLocksUntilResetRepeatSwitchToggles()
	{
		StartLevel();
		GameObject done;
		GameObject target = Swapper("T", out done, false);
		SMButtonSwitch repeat = Switch<SMButtonSwitch>("Repeat", target);
		repeat.m_strAudio = "Play_repeat";
		SMButtonSwitch once = Switch<SMButtonSwitch>("Once", target);
		once.m_strAudio = "Play_once";
		once.m_bTriggerOnce = true;
		Frames();

		GameObject rock = NewLevelPiece("Rock");
		Collider2D rockBox = GamePrefabs.Box(rock, 1f, 1f, false);
		Enter(repeat, rockBox);
		Exit(repeat, rockBox);
		Assert.False(On(repeat));
		for (int i = 0; i < 3; i++)
		{
			Enter(repeat, PlayerCollider());
			Enter(repeat, PlayerCollider());
			Enter(once, PlayerCollider());
			Exit(repeat, PlayerCollider());
			Exit(once, PlayerCollider());
		}
		Assert.True(On(repeat));
		Assert.Equal(3, Posted("Play_repeat"));
		Assert.True(On(once));
		Assert.Equal(1, Posted("Play_once"));

		Singleton<T_LevelMgr>.Instance.ResetPlatform();
		Assert.False(On(once));
		Enter(once, PlayerCollider());
		Assert.True(On(once));
		Assert.Equal(2, Posted("Play_once"));
		AssertNoErrors();
	}

	// In a group a switch that is on ignores presses and pressing another turns it off; a monster
	// switch is pressed by the Monster layer, not by roles.
	[Fact]
	public void GroupSwitchesExcludeEachOtherAndMonsterSwitch()
	{
		StartLevel();
		GameObject done;
		GameObject target = Swapper("T", out done, false);
		GameObject groupGo = NewLevelPiece("Group");
		SMButtonGroup group = groupGo.AddComponent<SMButtonGroup>();
		SMButtonSwitch a = Switch<SMButtonSwitch>("A", target, groupGo);
		SMButtonSwitch b = Switch<SMButtonSwitch>("B", target, groupGo);
		a.m_buttonGroup = b.m_buttonGroup = group;
		SMButtonSwitch monster = Switch<SMButtonSwitch>("Monster", target);
		monster.m_bTriggerByMonster = true;
		Frames();

		Enter(a, PlayerCollider());
		Exit(a, PlayerCollider());
		Enter(a, PlayerCollider());
		Assert.True(On(a));
		Assert.False(On(b));
		Enter(b, PlayerCollider());
		Assert.True(On(b));
		Assert.False(On(a));
		Assert.Equal(2, Posted("Play_sfx_button"));

		Enter(monster, PlayerCollider());
		Exit(monster, PlayerCollider());
		Assert.False(On(monster));
		GameObject walker = NewLevelPiece("Walker");
		walker.layer = GamePrefabs.Layer("Monster");
		Enter(monster, GamePrefabs.Box(walker, 1f, 1f, false));
		Assert.True(On(monster));
		AssertNoErrors();
	}

	// A trigger-once drawbridge moves only when all its switches are on, then freezes them.
	[Fact]
	public void OnceDrawBridgeTurnsWhenAllButtonsHeld()
	{
		StartLevel();
		GameObject bridgeGo = NewLevelPiece("Bridge");
		TriggerDrawBridge bridge = bridgeGo.AddComponent<TriggerDrawBridge>();
		bridge.m_bTriggerOnce = true;
		bridge.m_fSpeed = 60f;
		HoldingButton one = Switch<HoldingButton>("One", bridgeGo);
		HoldingButton two = Switch<HoldingButton>("Two", bridgeGo);
		bridge.m_triggerSwitch = new GameObject[] { one.gameObject, two.gameObject };
		Frames();

		one.SendMessage("OnTriggerStay2D", PlayerCollider());
		Seconds(0.5f);
		Assert.Equal(0f, bridgeGo.transform.eulerAngles.z);
		two.SendMessage("OnTriggerStay2D", PlayerCollider());
		Seconds(1.1f);
		Assert.Equal(300f, bridgeGo.transform.eulerAngles.z, 2);
		Exit(one, PlayerCollider());
		Exit(two, PlayerCollider());
		Seconds(1.1f);
		Assert.True(On(one) && On(two));
		Assert.Equal(300f, bridgeGo.transform.eulerAngles.z, 2);
		AssertNoErrors();
	}

	// Targets a switch triggers: each press moves the platform one step (back to its start after
	// the last point), drops the knife and snaps it back (once: hidden until reset), and swings
	// the drawbridge out and back.
	[Fact]
	public void TriggeredTargetsMoveDropAndSwing()
	{
		StartLevel();
		SMButtonSwitchTargets sw = Switch<SMButtonSwitchTargets>("Switch", null);
		GameObject platform = NewLevelPiece("Platform", -5f, 2f);
		MoveablePlatform mp = platform.AddComponent<MoveablePlatform>();
		mp.m_bTrigger = true;
		mp.m_targetPoints = new Transform[] { NewLevelPiece("P0", -5f, 4f).transform, NewLevelPiece("P1", -2f, 4f).transform };
		GameObject trapGo = NewLevelPiece("Trap");
		MoveableTrap trap = trapGo.AddComponent<MoveableTrap>();
		trap.m_bTriggerOnce = true;
		trap.m_TargetTrap = GamePrefabs.Node("Knife", trapGo, 0f, 6f).transform;
		trap.m_TargetPoint = NewLevelPiece("Floor").transform;
		GameObject bridge = NewLevelPiece("Bridge");
		TriggerDrawBridge drawBridge = bridge.AddComponent<TriggerDrawBridge>();
		drawBridge.m_fSpeed = 60f;
		drawBridge.m_triggerSwitch = new GameObject[] { sw.gameObject };
		sw.m_aTriggerTargets = new GameObject[] { platform, trapGo, bridge };
		// Not triggered: moves on its own, 1 s to its point, 1 s wait, 1 s back, 1 s wait.
		MoveablePlatform auto = NewLevelPiece("Auto", 5f, 0f).AddComponent<MoveablePlatform>();
		auto.m_fWaitTime = 1f;
		auto.m_targetPoints = new Transform[] { NewLevelPiece("A0", 5f, 3f).transform };
		Frames();
		// The role landing on it (its child collider) rides it as one object until it leaves.
		Transform role = T_LevelMgr.m_playerInst.transform;
		Vector3 carried = role.position - auto.transform.position + new Vector3(5f, 3f, 0f);
		auto.SendMessage("OnCollisionEnter2D", new Collision2D(PlayerCollider()));

		Enter(sw, PlayerCollider());
		Seconds(0.5f);
		Assert.InRange(trap.m_TargetTrap.position.y, 2.8f, 3.2f);
		Seconds(0.6f);
		AssertAt(new Vector3(-5f, 4f, 0f), platform.transform);
		AssertAt(new Vector3(0f, 6f, 0f), trap.m_TargetTrap);
		Assert.False(trap.m_TargetTrap.gameObject.activeSelf);
		Assert.Equal(300f, bridge.transform.eulerAngles.z, 2);
		Assert.Equal(1, Posted("Play_sfx_knife"));
		AssertAt(new Vector3(5f, 3f, 0f), auto.transform);
		AssertAt(carried, role);
		auto.SendMessage("OnCollisionExit2D", new Collision2D(PlayerCollider()));

		// Accepted during the platform's 2 s wait, since it has reached its point.
		Exit(sw, PlayerCollider());
		Enter(sw, PlayerCollider());
		Seconds(1.1f);
		AssertAt(new Vector3(-2f, 4f, 0f), platform.transform);
		Assert.Equal(0f, bridge.transform.eulerAngles.z, 2);
		Exit(sw, PlayerCollider());
		Enter(sw, PlayerCollider());
		Seconds(1.1f);
		AssertAt(new Vector3(-5f, 2f, 0f), platform.transform);
		AssertAt(new Vector3(5f, 0f, 0f), auto.transform);
		AssertAt(carried, role);
		Assert.Null(role.parent);
		Assert.Same(role, PlayerCollider().transform.parent);
		Assert.NotNull(role.GetComponentInChildren<SpriteRenderer>());

		Singleton<T_LevelMgr>.Instance.ResetPlatform();
		Assert.True(trap.m_TargetTrap.gameObject.activeSelf);
		AssertNoErrors();
	}

	// Targets of a role's way in and out (LevelTriggerInAndOut): TriggerAppear shows and fades
	// out, TriggerPlayAnim fires its trigger, TriggerSwitchPic swaps its picture and back;
	// RotatableObj turns from the start or after onTrigger (LevelTriggerTargetByKey).
	[Fact]
	public void EnterExitTargetsAppearAnimateSwapAndRotate()
	{
		StartLevel();
		GameObject appear = NewLevelPiece("Appear");
		SpriteRenderer appearSprite = GamePrefabs.AddSprite(appear);
		appear.AddComponent<SMAlphaFade>();
		appear.AddComponent<TriggerAppear>().m_fFadeTime = 1f;
		GameObject anim = NewLevelPiece("Anim");
		Animator animator = anim.AddComponent<Animator>();
		anim.AddComponent<TriggerPlayAnim>().m_strTriggerName = "Open";
		GameObject pic = NewLevelPiece("Pic");
		SpriteRenderer picSprite = GamePrefabs.AddSprite(pic, "Closed");
		pic.AddComponent<TriggerSwitchPic>().m_pic = GamePrefabs.BlankSprite("Opened");
		LevelTriggerInAndOut[] zones = new GameObject[] { appear, anim, pic }.Select(target =>
		{
			LevelTriggerInAndOut zone = NewLevelPiece("Zone" + target.name).AddComponent<LevelTriggerInAndOut>();
			zone.m_target = target.transform;
			return zone;
		}).ToArray();
		RotatableObj turner = NewLevelPiece("Turner").AddComponent<RotatableObj>();
		turner.m_bIsTrigger = true;
		turner.m_fSpeed = 90f;
		RotatableObj spinner = NewLevelPiece("Spinner").AddComponent<RotatableObj>();
		spinner.m_bClockWise = true;
		spinner.m_fSpeed = 90f;
		LevelTriggerTargetByKey key = NewLevelPiece("Key").AddComponent<LevelTriggerTargetByKey>();
		key.m_triggerTarget = turner.transform;
		Frames();
		Assert.Equal(0f, appearSprite.color.a);

		foreach (LevelTriggerInAndOut zone in zones)
			Enter(zone, PlayerCollider());
		Frames(2);
		Assert.InRange(appearSprite.color.a, 0.01f, 0.1f);	// fading in over its 1 s
		Assert.True(animator.GetBool("Open"));
		Assert.Equal("Opened", picSprite.sprite.name);
		Assert.Equal(1, Posted("Play_sfx_platappear"));
		Seconds(1f);
		Assert.Equal(1f, appearSprite.color.a);

		foreach (LevelTriggerInAndOut zone in zones)
			Exit(zone, PlayerCollider());
		Seconds(0.5f);
		Assert.InRange(appearSprite.color.a, 0.4f, 0.6f);
		Assert.Equal("Closed", picSprite.sprite.name);

		float spun = spinner.transform.eulerAngles.z;
		CrossPlatformInputManager.SetButtonDown("Trigger");
		key.SendMessage("OnTriggerStay2D", PlayerCollider());
		Frames();
		CrossPlatformInputManager.SetButtonUp("Trigger");
		Seconds(1f);
		Assert.InRange(turner.transform.eulerAngles.z, 85f, 95f);
		Assert.Equal((spun + 360f - turner.transform.eulerAngles.z) % 360f, spinner.transform.eulerAngles.z, 1);
		AssertNoErrors();
	}
}
