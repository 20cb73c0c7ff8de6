using UnityEngine;
using Xunit;

public class EventTests : GameScene
{
	static void Dispatch(string type)
	{
		Singleton<T_EventMgr>.Instance.dispatchEvent(new TriggerEvent(type));
	}

	// An event reaches its listener through the game's pieces: five NPCs touched, five SwitchTarget
	// events, Lv20501Controller opens its door on the fifth.
	[Fact]
	public void FiveSwitchTargetsOpenTheDoorOfLevel20501()
	{
		StartAtLevel(20501);
		Collider2D player = T_LevelMgr.m_playerInst.GetComponentInChildren<Collider2D>();
		GameObject door = T_LevelMgr.m_levelInst.transform.Find("DoorGroup").gameObject;
		Assert.False(door.activeSelf);
		for (int i = 0; i < 5; i++)
		{
			Assert.False(door.activeSelf);
			T_LevelMgr.m_levelInst.transform.Find("NPC" + i).gameObject.SendMessage("OnTriggerEnter2D", player);
			Frames();
			Assert.True(T_LevelMgr.m_levelInst.transform.Find("NPC" + i + "Done").gameObject.activeSelf);
		}
		Assert.True(door.activeSelf);
		AssertNoErrors();
	}

	// Event manager rules: a listener is added once, a handler may take no parameter, removal stops
	// delivery for that type, a destroyed listener is dropped, an event nobody listens to is fine.
	[Fact]
	public void EventManagerRules()
	{
		GameObject sun = new GameObject("SunEffect");
		sun.SetActive(false);
		GameObject sunLevel = new GameObject("Level_20500");
		sunLevel.AddComponent<Lv20500Controller>().m_Effect = sun;
		GameObject door = new GameObject("DoorGroup");
		GameObject npcLevel = new GameObject("Level_20501");
		npcLevel.AddComponent<Lv20501Controller>().m_Door = door;
		Frames();
		Assert.False(door.activeSelf);

		Dispatch(TriggerEvent.EVENT_PLATFORM_SCALE_END);
		Assert.True(sun.activeSelf);

		T_EventMgr events = Singleton<T_EventMgr>.Instance;
		events.addEventListener(TriggerEvent.EVENT_SWITCH_TARGET, npcLevel, "OnNPCTalkEnd");
		for (int i = 0; i < 4; i++)
			Dispatch(TriggerEvent.EVENT_SWITCH_TARGET);
		Assert.False(door.activeSelf);
		events.removeEventListener(TriggerEvent.EVENT_SWITCH_TARGET, npcLevel);
		Dispatch(TriggerEvent.EVENT_SWITCH_TARGET);
		Assert.False(door.activeSelf);
		events.addEventListener(TriggerEvent.EVENT_SWITCH_TARGET, npcLevel, "OnNPCTalkEnd");
		Dispatch(TriggerEvent.EVENT_SWITCH_TARGET);
		Assert.True(door.activeSelf);

		Object.Destroy(sunLevel);
		Frames();
		Dispatch(TriggerEvent.EVENT_PLATFORM_SCALE_END);
		Dispatch("EVENT_NOBODY_LISTENS");
		AssertNoErrors();
	}

	// T_GameMgr.Update dispatches EVENT_CAMERA_ADJUST when the screen size changes: the main
	// camera refits its orthographic size to the design width.
	[Fact]
	public void ScreenChangeRefitsTheCamera()
	{
		Boot();
		Frames();
		Camera cam = GameObject.Find("MainCamera").GetComponent<Camera>();
		Assert.Equal(5.4f, cam.orthographicSize, 3);
		UnityHost.SetScreenSize(1024, 768);
		Frames();
		Assert.Equal(7.2f, cam.orthographicSize, 3);
		AssertNoErrors();
	}
}
