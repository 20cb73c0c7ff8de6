/*
 * Moves the player, sets camera bounds, calls MoveToTarget and changes the screen size, then
 * advances game time and checks camera positions and lens values. Separately drives T_SoundMgr and
 * AnimSoundPlayer and reads AkSoundEngine's records of what is playing and what was posted. Camera
 * positions are compared with Near, lens values to a fixed number of decimals.
 */
using UnityEngine;
using Xunit;

// Cameras (CameraTree runs in LevelScriptTests' Level_2010), T_SoundMgr and AnimSoundPlayer.
public class CameraSoundTests : GameScene
{
	static void Near(Vector3 expected, Vector3 actual)
	{
		// Compares by distance, so all three axes share the 0.05 tolerance, and the message prints
		// both vectors.
		Assert.True((expected - actual).magnitude < 0.05f, expected + " != " + actual);
	}

	/// <summary>
	/// Searches the dictionary's values, so a playing event is found by name whatever key it is
	/// stored under.
	/// </summary>
	static bool Playing(string name) { return AkSoundEngine.Playing.ContainsValue(name); }

	[Fact]
	public void FollowCameraStaysInsideTheBoundaryAndMovesToTargets()
	{
		StartAtLevel(2010);
		Transform cam = T_LevelMgr.m_cameraFollowInst.transform, player = T_LevelMgr.m_playerInst.transform;
		CameraFollowWithBoundary follow = cam.GetComponent<CameraFollowWithBoundary>();
		// The camera keeps z at -10 and after ten seconds sits on the player; the two far
		// positions show this level's bounds as x -10..30 and y -5..8.
		player.position = new Vector3(4f, 2f, 0f);
		Seconds(10f);
		Near(new Vector3(4f, 2f, -10f), cam.position);
		player.position = new Vector3(100f, 50f, 0f);
		Seconds(10f);
		Near(new Vector3(30f, 8f, -10f), cam.position);
		player.position = new Vector3(-100f, -50f, 0f);
		Seconds(10f);
		Near(new Vector3(-10f, -5f, -10f), cam.position);

		// While moving to a target the camera does not follow.
		follow.MoveToTarget(new Vector3(6f, 1f, -10f), 0.5f);
		Frames(15);
		Near(new Vector3(-2f, -2f, -10f), cam.position);
		Frames(16);
		Near(new Vector3(6f, 1f, -10f), cam.position);
		Seconds(10f);
		Near(new Vector3(-10f, -5f, -10f), cam.position);

		// Equal left and right bounds pin x at 0.
		follow.boundaryLeftX = follow.boundaryRightX = 3f;
		// An exact equality, not Near: one frame is enough for the pin to apply.
		Frames();
		Assert.Equal(0f, cam.position.x);

		// The default bounds (no configured boundary) let the camera follow down to -0.81.
		CameraFollowWithBoundary plain = new GameObject("PlainFollow").AddComponent<CameraFollowWithBoundary>();
		plain.target = player;
		player.position = new Vector3(0f, -5f, 0f);
		Seconds(10f);
		// Checked to two decimals.
		Assert.Equal(-0.81f, plain.transform.position.y, 2);
		AssertNoErrors();
	}

	[Fact]
	public void CamerasRefitWhenTheScreenChanges()
	{
		StartAtLevel();
		Camera main = T_LevelMgr.m_mainCamera.GetComponent<Camera>();
		// 5.4 at the start and 7.2 at 1024x768 fit a fixed width from a 16:9 start: half-width 5.4
		// × 16/9 = 9.6, and 9.6 ÷ 4/3 = 7.2.
		Assert.Equal(5.4f, main.orthographicSize, 3);
		UnityHost.SetScreenSize(1024, 768);
		Frames();
		Assert.Equal(7.2f, main.orthographicSize, 3);

		LoadLevel(20000);
		Camera persp = T_LevelMgr.m_cameraPerspective.GetComponent<Camera>();
		// 75.18° at 1024x768 and 60° at 1920x1080 keep the same horizontal view: tan 30° × 16/9 ≈
		// 1.026, and 2 × atan(1.026 ÷ 4/3) ≈ 75.18°.
		Assert.Equal(75.18f, persp.fieldOfView, 1);
		UnityHost.SetScreenSize(1920, 1080);
		Frames();
		Assert.Equal(60f, persp.fieldOfView, 2);
		AssertNoErrors();
	}

	[Fact]
	public void SoundManagerKeepsMusicSwapsAmbientAndSwitchesEffects()
	{
		StartAtLevel();
		T_SoundMgr snd = Singleton<T_SoundMgr>.Instance;
		// Music and ambient both start with the level.
		Assert.True(Playing("Play_music_default") && Playing("Play_amb_room"));
		// The opening drama has effects off; special sounds still play.
		snd.playSoundEventByName("Play_sfx_a");
		uint special = snd.playSpecialSound("Play_sfx_special");
		// Effects are off while the opening drama is up, so the plain effect is not posted while
		// the special sound does play.
		Assert.Equal(0, Posted("Play_sfx_a"));
		Assert.True(Playing("Play_sfx_special"));
		// Past the drama's three-second minimum, Submit closes it and 1.2 s covers its fade; after
		// that the same effect is posted.
		Seconds(3.1f);
		Press("Submit");
		Seconds(1.2f);
		snd.playSoundEventByName("Play_sfx_a");
		Assert.Equal(1, Posted("Play_sfx_a"));
		snd.stopSpecialSoundByID(special);
		Assert.False(Playing("Play_sfx_special"));

		// A new ambient event replaces the old one rather than playing alongside it.
		snd.playAmbientEventByName("Play_amb_wind");
		Assert.False(Playing("Play_amb_room"));
		LoadLevel(2010);
		// Loading 2010 keeps the running default music without posting it again, but stops the
		// ambient.
		Assert.Equal(1, Posted("Play_music_default"));
		Assert.True(Playing("Play_music_default"));
		Assert.False(Playing("Play_amb_wind"));
		LoadLevel(20000);
		// 20000 switches to its own music and stops the default.
		Assert.True(Playing("Play_music_door"));
		Assert.False(Playing("Play_music_default"));
		// after stopping everything the same music can be asked for again
		snd.stopAll();
		Assert.False(Playing("Play_music_door"));
		snd.playMusicEventByName("Play_music_door");
		Assert.True(Playing("Play_music_door"));
		AssertNoErrors();
	}

	[Fact]
	public void AnimSoundPlayerPlaysAtStartOrOncePerRoleUntilReset()
	{
		StartAtLevel(20500);
		// Added at run time: loop keeps m_bIsTrigger false and plays on its first frame, while
		// trig waits for the player.
		AnimSoundPlayer loop = GamePrefabs.Node("Loop", T_LevelMgr.m_levelInst).AddComponent<AnimSoundPlayer>();
		loop.m_strAudio = "Play_sfx_loop";
		AnimSoundPlayer trig = GamePrefabs.Node("Trig", T_LevelMgr.m_levelInst).AddComponent<AnimSoundPlayer>();
		trig.m_strAudio = "Play_sfx_trig";
		trig.m_bIsTrigger = true;
		Frames();
		Assert.True(Playing("Play_sfx_loop"));
		Assert.Equal(0, Posted("Play_sfx_trig"));
		Collider2D player = T_LevelMgr.m_playerInst.transform.Find("PosAndScale").GetComponent<Collider2D>();
		trig.SendMessage("OnTriggerEnter2D", player);
		// Entering twice without leaving posts once; ResetPlatform rearms it for one more post.
		trig.SendMessage("OnTriggerEnter2D", player);
		Assert.Equal(1, Posted("Play_sfx_trig"));
		Singleton<T_LevelMgr>.Instance.ResetPlatform();
		trig.SendMessage("OnTriggerEnter2D", player);
		Assert.Equal(2, Posted("Play_sfx_trig"));
		// Destroying the object stops its sound by the next frame.
		Object.Destroy(loop.gameObject);
		Frames();
		Assert.False(Playing("Play_sfx_loop"));
		AssertNoErrors();
	}
}
