using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests : GameScene
{
	static bool HudPart(string name)
	{
		return Singleton<T_UIMgr>.Instance.GetPanel("Hud").transform.Find(name).gameObject.activeSelf;
	}

	// Each camera mode, the roles at their spawn points, the HUD for the level, the opening
	// drama or tips, progress saved.
	[Fact]
	public void LevelsLoadWithTheirCameraHudAndOpening()
	{
		T_GameMgr mgr = StartAtLevel();
		GameObject mainCamera = T_LevelMgr.m_mainCamera;
		// 10000: scene camera, opening drama
		Assert.True(mainCamera.activeSelf);
		UIBaseController drama = Singleton<T_UIMgr>.Instance.GetPanel("FullScreenDrama");
		Assert.Equal(Words(2002), drama.transform.Find("Content").GetComponent<Text>().text);

		// 11000: shadow, fog, opening tips
		LoadLevel(11000);
		Assert.Equal(LevelPart("PlayerRespawnPoint").transform.position, T_LevelMgr.m_playerInst.transform.position);
		Assert.Equal(LevelPart("ShadowRespawnPoint").transform.position, T_LevelMgr.m_shadowInst.transform.position);
		Assert.True(mainCamera.activeSelf);
		Assert.True(T_LevelMgr.m_fogInst != null);
		Assert.True(HudPart("MaskRate"));
		Assert.False(HudPart("StarBar"));
		UIBaseController tips = Singleton<T_UIMgr>.Instance.GetPanel("FullScreenTips");
		Assert.Equal(Words(2101), tips.transform.Find("TipsContent").GetComponent<Text>().text);
		Assert.Equal(11000, Singleton<T_ConfigMgr>.Instance.GetSaveDataByFile().m_iCurLevelID);

		// 2010: follow camera inside the boundary, light drain
		LoadLevel(2010);
		Assert.False(mainCamera.activeSelf);
		CameraFollowWithBoundary follow = T_LevelMgr.m_cameraFollowInst.GetComponent<CameraFollowWithBoundary>();
		Assert.Same(T_LevelMgr.m_playerInst.transform, follow.target);
		Assert.Equal(-10f, follow.boundaryLeftX);
		Assert.Equal(30f, follow.boundaryRightX);
		Assert.True(HudPart("StarBar"));
		Assert.False(HudPart("MaskRate"));
		Assert.Null(Singleton<T_UIMgr>.Instance.GetPanel("FullScreenTips"));
		Assert.Equal(2010, Singleton<T_ConfigMgr>.Instance.GetSaveDataByFile().m_iCurLevelID);

		// 20000: perspective camera with the manager's field of view, no lights to count
		UnityHost.SetScreenSize(1600, 1200);
		LoadLevel(20000);
		Assert.False(mainCamera.activeSelf);
		Assert.True(T_LevelMgr.m_cameraFollowInst == null);
		Assert.NotEqual(60f, mgr.getPrespectiveFOV(), 1);
		Assert.Equal(mgr.getPrespectiveFOV(), T_LevelMgr.m_cameraPerspective.GetComponent<Camera>().fieldOfView);
		Assert.False(HudPart("LightUI"));
		Assert.Equal(20000, Singleton<T_ConfigMgr>.Instance.GetSaveDataByFile().m_iCurLevelID);

		// leaving it takes its camera away: the next level has the scene camera alone
		GameObject perspective = T_LevelMgr.m_cameraPerspective;
		LoadLevel(20500);
		Assert.True(perspective == null);
		Assert.True(mainCamera.activeSelf);
		AssertNoErrors();
	}

	static void PlayerDies()
	{
		Singleton<T_GameMgr>.Instance.Respawn("Player", eDeathType.E_DEATH_FALL_DOWN);
		Seconds(3f);
		Assert.True(T_LevelMgr.m_playerInst.activeSelf);
	}

	// The lamp shows the doors; both roles in their doors end the level: door effect, all
	// death markers, input locked, the next level after 2.5 s, the level's stats saved.
	[Fact]
	public void BothRolesInTheirDoorsLeadToTheNextLevel()
	{
		StartAtLevel(11000);
		PlayerDies();
		PlayerDies();
		Assert.Equal(1, LevelPart("DeathSignalRoot").transform.childCount);
		Assert.True(PlayerSpeedWithInput() > 0f);

		GameObject doorPlayer = T_LevelMgr.m_doorPlayer;
		GameObject doorShadow = T_LevelMgr.m_doorShadow;
		Assert.False(doorPlayer.activeSelf);
		LevelPart("TriggerLight").SendMessage("OnTriggerEnter2D", PlayerCollider());
		Press("Trigger", 2);
		Assert.True(doorPlayer.activeSelf);
		Assert.True(doorShadow.activeSelf);
		Assert.False(doorPlayer.transform.Find("active").gameObject.activeSelf);

		doorPlayer.SendMessage("OnTriggerEnter2D", PlayerCollider());
		Frames(2);
		Assert.False(doorPlayer.transform.Find("active").gameObject.activeSelf);
		doorShadow.SendMessage("OnTriggerEnter2D", RoleCollider(T_LevelMgr.m_shadowInst));
		Frames();
		Assert.True(doorPlayer.transform.Find("active").gameObject.activeSelf);
		Assert.True(doorShadow.transform.Find("active").gameObject.activeSelf);
		Assert.Equal(2, LevelPart("DeathSignalRoot").transform.childCount);
		Assert.Equal(0f, PlayerSpeedWithInput());

		Seconds(2.3f);
		Assert.Equal(11000, Singleton<T_GameMgr>.Instance.getCurLevelID());
		Seconds(0.3f);
		Assert.Equal(2010, Singleton<T_GameMgr>.Instance.getCurLevelID());
		DataInfo save = Singleton<T_ConfigMgr>.Instance.GetSaveDataByFile();
		Assert.Contains(save.DeathInfosMax, d => d.LevelID == 11000 && d.Count == 2);
		Assert.Contains(save.TimeLastingInfosMin, t => t.LevelID == 11000 && t.Times >= 6);

		// 2010 has no shadow: the player at the door alone ends it and its clock stops.
		Singleton<T_LevelMgr>.Instance.UpdatePlayerStateByTag("Player", T_LevelMgr.ePlayerWinState.E_PLAYER_ENTER_DOOR);
		Frames();
		float lasting = Singleton<T_LevelMgr>.Instance.GetCurLevelLastingTime();
		Seconds(1f);
		Assert.Equal(lasting, Singleton<T_LevelMgr>.Instance.GetCurLevelLastingTime());
		AssertNoErrors();
	}
}
