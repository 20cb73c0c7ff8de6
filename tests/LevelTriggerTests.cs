/*
 * Exercises the level trigger components, mostly on bare objects built in the test and sometimes
 * inside a started level. The components are one-shot object triggers, delayed triggers,
 * in-and-out achievement counters, key-press triggers, the turn trigger with its cooldown, and the
 * credit trigger. Helpers create tagged colliders, a SwitchTarget that reveals a marker object,
 * and a loop that repeats stay messages over simulated time. Contacts are delivered by
 * SendMessage, so each test fixes exactly which role enters, stays or leaves and in what order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// Level triggers.
public class LevelTriggerTests : GameScene
{
	/// <summary>
	/// Counts onTrigger messages, showing how often a trigger reached its target.
	/// </summary>
	class Probe : MonoBehaviour { public int n; void onTrigger() { n++; } }

	static Collider2D Role(string tag)
	{
		// Name and tag are both the given string, so tag checks see Player or Untagged.
		GameObject go = new GameObject(tag);
		go.tag = tag;
		return GamePrefabs.Box(go, 1f, 1f, false);
	}

	// A SwitchTarget on `go` that shows `done` each time it is triggered.
	static GameObject Switch(GameObject go, out GameObject done)
	{
		// Starts inactive so a trigger's effect shows up as the marker becoming active.
		done = new GameObject("Done");
		done.SetActive(false);
		SwitchTarget sw = go.AddComponent<SwitchTarget>();
		sw.m_target = done;
		// The switch may fire again, so when a later enter does nothing, it is the trigger that
		// refused.
		sw.m_bTriggerOnce = false;
		return go;
	}

	static void Stay(Component trigger, Collider2D other, float seconds)
	{
		// One stay message per frame while the frames counted so far are short of the seconds; for
		// example, 0.1 s at a 0.04 s frame runs for i = 0, 1 and 2, three frames.
		for (int i = 0; i * UnityHost.FrameTime < seconds; i++)
		{
			trigger.SendMessage("OnTriggerStay2D", other);
			Frames();
		}
	}

	[Fact]
	public void ObjTriggerFiresItsTargetOnceWhenItHasOne()
	{
		GameObject done;
		GameObject target = new GameObject("Target");
		LevelTriggerObj trigger = new GameObject("Trigger").AddComponent<LevelTriggerObj>();
		trigger.m_triggerTarget = target.transform;
		trigger.m_bTriggerOnce = true;
		Collider2D player = Role("Player");
		trigger.SendMessage("OnTriggerEnter2D", player); // no target component: not used up
		GameObject sw = Switch(target, out done);
		// With a SwitchTarget on the target the trigger fires: the marker shows and the target
		// object is deactivated.
		trigger.SendMessage("OnTriggerEnter2D", player);
		Assert.True(done.activeSelf);
		Assert.False(sw.activeSelf);
		done.SetActive(false);
		sw.SetActive(true);
		// With marker and target reset, a third enter does nothing: the once flag is spent.
		trigger.SendMessage("OnTriggerEnter2D", player);
		Assert.False(done.activeSelf);
		AssertNoErrors();
	}

	[Fact]
	public void DelayTriggerFiresAfterARoleStaysLongEnough()
	{
		GameObject done;
		LevelTriggerObjDelay trigger = new GameObject("Delay").AddComponent<LevelTriggerObjDelay>();
		trigger.m_triggerTarget = Switch(new GameObject("Target"), out done).transform;
		trigger.m_fDelayTime = 1f;
		Collider2D player = Role("Player"), box = Role("Untagged");
		// An untagged box staying past the 1 s delay never fires.
		trigger.SendMessage("OnTriggerEnter2D", box);
		Stay(trigger, box, 1.2f);
		Assert.False(done.activeSelf);
		trigger.SendMessage("OnTriggerEnter2D", player);
		// The player stays 0.5 s, leaves, and the box stays 0.6 s, so the earlier time must not
		// carry over.
		Stay(trigger, player, 0.5f);
		trigger.SendMessage("OnTriggerExit2D", player);
		Stay(trigger, box, 0.6f);
		trigger.SendMessage("OnTriggerEnter2D", player); // counts from zero again
		// 0.7 s after re-entry is short of the delay; 0.4 s more, about 1.1 s in all, passes it.
		Stay(trigger, player, 0.7f);
		Assert.False(done.activeSelf);
		Stay(trigger, player, 0.4f);
		Assert.True(done.activeSelf);
		AssertNoErrors();
	}

	[Fact]
	public void InAndOutTriggerLightsTheEyeOnceAndCountsEachPass()
	{
		StartAtLevel(20000);
		Collider2D player = PlayerCollider();
		T_AchievementMgr ach = Singleton<T_AchievementMgr>.Instance;
		GameObject eye = LevelPart("EyeTrigger");
		// Entering must turn on the spot light, background light and particles, turn off BGDark
		// and unlock achievement 14.
		eye.SendMessage("OnTriggerEnter2D", player);
		Assert.True(LevelPart("MiddleClip/SpotLight").activeSelf && LevelPart("BGLight").activeSelf && LevelPart("Particle").activeSelf);
		Assert.False(LevelPart("BGDark").activeSelf);
		Assert.True(ach.IsUnlockedAchievement(14));
		eye.SendMessage("OnTriggerExit2D", player);
		// BGLight is switched off by hand; a second enter leaves it off, so the lighting happens
		// only once.
		LevelPart("BGLight").SetActive(false);
		eye.SendMessage("OnTriggerEnter2D", player);
		Assert.False(LevelPart("BGLight").activeSelf);

		// Bed (3 passes): a second enter before the exit is the same pass.
		LevelTriggerInAndOut bed = GamePrefabs.Node("Bed", T_LevelMgr.m_levelInst).AddComponent<LevelTriggerInAndOut>();
		bed.m_target = T_LevelMgr.m_levelInst.transform;
		bed.m_eAchievementType = eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED;
		// One frame lets Unity's start-up callbacks run for the new component before messages
		// arrive.
		Frames();
		// Two passes, each enter, enter, exit, leave achievement 12 locked; the third enter
		// unlocks it without waiting for an exit.
		for (int i = 0; i < 2; i++)
		{
			bed.SendMessage("OnTriggerEnter2D", player);
			bed.SendMessage("OnTriggerEnter2D", player);
			bed.SendMessage("OnTriggerExit2D", player);
		}
		Assert.False(ach.IsUnlockedAchievement(12));
		bed.SendMessage("OnTriggerEnter2D", player);
		Assert.True(ach.IsUnlockedAchievement(12));
		AssertNoErrors();
	}

	[Fact]
	public void KeyTriggerSendsItsMessageOnceOnTrigger()
	{
		Probe probe = new GameObject("Target").AddComponent<Probe>();
		LevelTriggerTargetByKey trigger = new GameObject("ByKey").AddComponent<LevelTriggerTargetByKey>();
		trigger.m_triggerTarget = probe.transform;
		Collider2D box = Role("Untagged");
		// Staying without the Trigger button sends nothing.
		Stay(trigger, box, 0.1f);
		Assert.Equal(0, probe.n);
		// Two presses, each with one stay and one frame, must still yield a single message.
		for (int i = 0; i < 2; i++)
		{
			CrossPlatformInputManager.SetButtonDown("Trigger");
			trigger.SendMessage("OnTriggerStay2D", box);
			Frames();
			// Released each round so the next press is a fresh button-down.
			CrossPlatformInputManager.SetButtonUp("Trigger");
		}
		Assert.Equal(1, probe.n);
		AssertNoErrors();
	}

	[Fact]
	public void TurnTriggerTurnsThePlayerAfterItsCooldown()
	{
		StartAtLevel(20500);
		GameObject player = T_LevelMgr.m_playerInst;
		GameObject effect = player.transform.Find("PosAndScale/ChangeDirection").gameObject;
		LevelTriggerTurnTo turn = GamePrefabs.Node("TurnTo", T_LevelMgr.m_levelInst).AddComponent<LevelTriggerTurnTo>();
		turn.m_fTouchCD = 1f;
		// The first touch makes the x scale negative and shows the ChangeDirection effect.
		turn.SendMessage("OnTriggerEnter2D", RoleCollider(player));
		Assert.True(effect.activeSelf);
		Assert.True(player.transform.localScale.x < 0f);
		Seconds(0.5f);
		// At 0.5 s the 1 s cooldown is running and the effect stays on.
		turn.SendMessage("OnTriggerEnter2D", RoleCollider(player));
		Assert.True(effect.activeSelf);
		Seconds(0.6f);
		// At 1.1 s the cooldown has passed: x scale is positive again and the effect is off.
		turn.SendMessage("OnTriggerEnter2D", RoleCollider(player));
		Assert.False(effect.activeSelf);
		Assert.True(player.transform.localScale.x > 0f);
		AssertNoErrors();
	}

	[Fact]
	public void SpecialThanksTriggerShowsTheCreditToARole()
	{
		StartAtLevel(20500);
		LevelTriggerForSpecialThanks thanks = GamePrefabs.Node("Thanks", T_LevelMgr.m_levelInst).AddComponent<LevelTriggerForSpecialThanks>();
		thanks.m_iLocalizationID = 4002;
		Text text = Array.Find(T_LevelMgr.m_canvas.GetComponentsInChildren<Text>(true), t => t.name == "SpecialThanks");
		// An untagged collider shows nothing; the shadow's collider shows the credit, so the
		// shadow counts as a role here.
		thanks.SendMessage("OnTriggerEnter2D", Role("Untagged"));
		Assert.False(text.gameObject.activeSelf);
		thanks.SendMessage("OnTriggerEnter2D", RoleCollider(T_LevelMgr.m_shadowInst));
		Assert.True(text.gameObject.activeSelf);
		string words;
		// The expected words come through the config manager's out parameter.
		Singleton<T_ConfigMgr>.Instance.GetLocalizedWordsByID(4002, out words);
		Assert.Equal(words, text.text);
		AssertNoErrors();
	}
}
