/*
 * Drives dialogue and opening panels by sending the player's collider to level triggers, pressing
 * inputs and advancing game time, then reads the Cinematic panel's Words text, the Tips panel's
 * children and the full-screen panels. Two probes, Walks and SoundEventsOn, show whether input and
 * sound effects are blocked while a panel is up. Most waits go through WaitFor with a time limit,
 * so those tests check the order of lines rather than exact timing; only the fade, slide and
 * minimum-time checks measure time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// Dialogue (LevelTriggerForDrama, LevelTriggerObjByKey, UICinematic*, UITips*) and the
// full-screen drama and tips that open a level.
public class DialogueTests : GameScene
{
	static string Caption()
	{
		// Gives null when the Cinematic panel is closed, which is how the tests detect the end of
		// a section.
		UIBaseController panel = Panel("Cinematic");
		return panel == null ? null : panel.transform.Find("Words").GetComponent<Text>().text;
	}

	// Input reaches the player: holding Horizontal gives it a speed.
	static bool Walks()
	{
		Rigidbody2D body = T_LevelMgr.m_playerInst.GetComponent<Rigidbody2D>();
		// The axis is held for three frames and the speed taken, then released for three frames so
		// the next check starts from rest.
		CrossPlatformInputManager.SetAxis("Horizontal", 1f);
		Frames(3);
		float speed = Mathf.Abs(body.velocity.x);
		CrossPlatformInputManager.SetAxis("Horizontal", 0f);
		Frames(3);
		return speed > 0f;
	}

	static bool SoundEventsOn()
	{
		// The probe itself is counted: each call that finds effects on adds one entry to Posted.
		int count = AkSoundEngine.Posted.Count;
		Singleton<T_SoundMgr>.Instance.playSoundEventByName("Play_probe");
		return AkSoundEngine.Posted.Count > count;
	}

	static void Talk(GameObject npc)
	{
		// Exit first, so the enter is a fresh arrival even when the player is still inside the
		// trigger.
		npc.SendMessage("OnTriggerExit2D", PlayerCollider());
		npc.SendMessage("OnTriggerEnter2D", PlayerCollider());
	}

	[Fact]
	public void NpcTalkShowsLinesInTurnThenReachesItsTargets()
	{
		StartAtLevel(20000);
		GameObject npc = LevelPart("NPC");
		// shown starts inactive and is reached only through the SwitchTarget on target, so its
		// being active proves the NPC's trigger targets fired.
		GameObject shown = new GameObject("Shown");
		shown.SetActive(false);
		GameObject target = new GameObject("Target");
		target.AddComponent<SwitchTarget>().m_target = shown;
		npc.GetComponent<LevelTriggerForDrama>().m_triggerTargets = new Transform[] { target.transform };
		Assert.False(T_LevelMgr.m_shadowInst.activeSelf);

		// section 1 (LockInput): 6001, then 6002, then the end event
		npc.SendMessage("OnTriggerEnter2D", PlayerCollider());
		Assert.True(WaitFor(() => Caption() == Words(6001), 2f));
		// Input is locked while the section plays.
		Assert.False(Walks());
		Assert.True(WaitFor(() => Caption() == Words(6002), 4f));
		// The shadow stays off between the lines; the end event is what turns it on.
		Assert.False(T_LevelMgr.m_shadowInst.activeSelf);
		Assert.True(WaitFor(() => Caption() == null, 5f));
		Assert.True(Walks());
		Assert.True(T_LevelMgr.m_shadowInst.activeSelf);		// Lv20000 on EVENT_NPC_TALK_END
		Assert.True(LevelPart("DoorShadow").activeSelf);
		Assert.True(shown.activeSelf);
		// Section 1's end does not unlock achievement 10.
		Assert.False(Singleton<T_AchievementMgr>.Instance.IsUnlockedAchievement(10));

		// section 2 needs the lamp (item 1): without it section 1 plays again
		Talk(npc);
		// Without item 1 the talk replays section 1 and closes.
		Assert.True(WaitFor(() => Caption() == Words(6001), 2f));
		Assert.True(WaitFor(() => Caption() == null, 8f));
		Singleton<T_ItemMgr>.Instance.onGetItem(1);
		Talk(npc);
		Assert.True(WaitFor(() => Caption() == Words(6003), 2f));
		Assert.True(WaitFor(() => Caption() == Words(6004), 4f));
		Assert.True(WaitFor(() => Caption() == null, 5f));
		// the end of a section 2 is the NPC achievement
		Assert.True(Singleton<T_AchievementMgr>.Instance.IsUnlockedAchievement(10));
		AssertNoErrors();
	}

	[Fact]
	public void LeavingInterruptsTheTalkAndItsSectionPlaysAgain()
	{
		StartAtLevel(20000);
		// Item 1 is given first, yet the talk still begins with section 1, since that section has
		// not finished.
		Singleton<T_ItemMgr>.Instance.onGetItem(1);
		GameObject npc = LevelPart("NPC");
		npc.SendMessage("OnTriggerEnter2D", PlayerCollider());
		Assert.True(WaitFor(() => Caption() == Words(6001), 2f));
		npc.SendMessage("OnTriggerExit2D", PlayerCollider());
		// the line on screen ends, the interrupt line follows, then the panel closes without the end event
		Assert.True(WaitFor(() => Caption() == Words(6099), 4f));
		Assert.True(WaitFor(() => Caption() == null, 5f));
		// The shadow is still off: the interrupted talk never sent its end event.
		Assert.False(T_LevelMgr.m_shadowInst.activeSelf);

		npc.SendMessage("OnTriggerEnter2D", PlayerCollider());
		// Waits for a non-empty caption before comparing, so a panel that opens blank for a moment
		// does not fail the check; the interrupted section starts over at 6001.
		Assert.True(WaitFor(() => Caption() != null && Caption() != string.Empty, 2f));
		Assert.Equal(Words(6001), Caption());
		AssertNoErrors();
	}

	// A caption fading in while the letterbox slides in: each keeps its own time.
	[Fact]
	public void CaptionFadeAndLetterboxSlideKeepTheirOwnTimes()
	{
		StartAtLevel(20000);
		LevelPart("NPC").SendMessage("OnTriggerEnter2D", PlayerCollider());
		Transform panel = Panel("Cinematic").transform;
		RectTransform up = (RectTransform)panel.Find("UpEdge");
		Text words = panel.Find("Words").GetComponent<Text>();
		float top = up.anchoredPosition.y;
		// showText starts the fade while the slide is still running.
		panel.GetComponent<UICinematicView>().showText(6001);
		Seconds(0.25f);
		// the slide takes 0.5 s and moves 200, the fade takes 0.5 s
		Assert.InRange(up.anchoredPosition.y, top - 150f, top - 50f);
		Assert.InRange(words.color.a, 0.25f, 0.75f);
		AssertNoErrors();
	}

	[Fact]
	public void KeyTipFollowsItsObjectAndTriggerPlaysTheSections()
	{
		StartAtLevel(20501);
		Transform talk = LevelPart("TalkNPC").transform;
		Transform tips = Panel("Tips").transform;
		// No tip exists before the player arrives.
		Assert.Equal(0, tips.childCount);

		talk.SendMessage("OnTriggerEnter2D", PlayerCollider());
		// Entering adds one tip whose text is the key name.
		Assert.Equal(1, tips.childCount);
		Transform tip = tips.GetChild(0);
		Assert.Equal("Trigger", tip.GetComponent<Text>().text);
		Vector3 before = tip.position;
		// Moving the object 2 units right moves the tip right within one frame.
		talk.position += new Vector3(2f, 0f, 0f);
		Frames();
		Assert.True(tip.position.x > before.x + 0.1f);

		// Each press plays the next section: 6005 first, then 6006.
		Press("Trigger");
		Assert.True(WaitFor(() => Caption() == Words(6005), 2f));
		Assert.True(WaitFor(() => Caption() == null, 5f));
		Press("Trigger");
		Assert.True(WaitFor(() => Caption() == Words(6006), 2f));

		// Leaving removes the tip on the next frame.
		talk.SendMessage("OnTriggerExit2D", PlayerCollider());
		Frames();
		Assert.Equal(0, tips.childCount);
		AssertNoErrors();
	}

	[Fact]
	public void OpeningDramaClosesOnAKeyAfterItsMinimumTime()
	{
		StartAtLevel();
		Transform drama = Panel("FullScreenDrama").transform;
		// The drama opens with words 2001 and 2002, its key tip hidden, and input and effects
		// blocked.
		Assert.Equal(Words(2001), drama.Find("Title").GetComponent<Text>().text);
		Assert.Equal(Words(2002), drama.Find("Content").GetComponent<Text>().text);
		Assert.False(drama.Find("TipsText").gameObject.activeSelf);
		Assert.False(Walks());
		Assert.False(SoundEventsOn());

		// a key before the minimum time (3 s) does nothing
		Press("Jump");
		Seconds(2f);
		// Alpha is still 1 at 2 s: the early press was ignored.
		Assert.Equal(1f, drama.GetComponent<CanvasGroup>().alpha);
		Seconds(1f);
		Assert.True(drama.Find("TipsText").gameObject.activeSelf);
		// shown again with the same controller: its minimum time starts over
		UIFullScreenDramaController again = (UIFullScreenDramaController)Singleton<T_UIMgr>.Instance.ShowPanel("FullScreenDrama");
		Assert.Same(Panel("FullScreenDrama"), again);
		again.SetFullScreenDrama(2001, 2002);
		Press("Jump");
		Seconds(0.5f);
		Assert.Equal(1f, drama.GetComponent<CanvasGroup>().alpha);
		// 3.1 s after the restart the press counts; half a second later the fade is under way, and
		// within another 0.6 s the panel is closed.
		Seconds(2.6f);
		Press("Jump");
		Seconds(0.5f);
		Assert.InRange(drama.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
		Seconds(0.6f);
		Assert.Null(Panel("FullScreenDrama"));
		// Input and effects come back once the panel is gone.
		Assert.True(Walks());
		Assert.True(SoundEventsOn());
		AssertNoErrors();
	}

	[Fact]
	public void OpeningTipsCloseAfterTheirFade()
	{
		StartAtLevel(11000);
		Transform tips = Panel("FullScreenTips").transform;
		// Words 2101 fill the tips panel while input and effects are blocked.
		Assert.Equal(Words(2101), tips.Find("TipsContent").GetComponent<Text>().text);
		Assert.False(Walks());
		Assert.False(SoundEventsOn());
		// Still open at 3.2 s and closed by 3.7 s, with no key pressed: the panel closes by
		// itself.
		Seconds(3.2f);
		Assert.NotNull(Panel("FullScreenTips"));
		Seconds(0.5f);
		Assert.Null(Panel("FullScreenTips"));
		Assert.True(Walks());
		Assert.True(SoundEventsOn());
		AssertNoErrors();
	}
}
