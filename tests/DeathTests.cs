using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// Deaths and the respawn (T_LevelMgr.PrepareToRespawn, the corpse's movie end, Respawn and
// the dead transfer back), on Level_20500 (player and shadow).
public class DeathTests : GameScene
{
	GameObject m_player;
	GameObject m_shadow;

	void LoadSunLevel()
	{
		StartAtLevel(20500);
		m_player = T_LevelMgr.m_playerInst;
		m_shadow = T_LevelMgr.m_shadowInst;
		Frames(2);
	}

	// A level piece added to the level: trigger or solid box.
	static GameObject AddPiece(string name, bool trigger)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(T_LevelMgr.m_levelInst.transform, false);
		go.AddComponent<BoxCollider2D>().isTrigger = trigger;
		return go;
	}

	static Transform Markers()
	{
		return T_LevelMgr.m_levelInst.transform.Find("DeathSignalRoot");
	}

	static int Deaths()
	{
		return Singleton<T_AchievementMgr>.Instance.getDeathCnt();
	}

	static DataInfo Saved()
	{
		Singleton<T_ConfigMgr>.Instance.SaveData();
		return Singleton<T_ConfigMgr>.Instance.GetSaveDataByFile();
	}

	// death movie (1 s), 0.2 s, dead transfer (0.8 s)
	static void WaitRespawn()
	{
		Seconds(2.3f);
	}

	void AssertBackAtSpawn()
	{
		Assert.True(m_player.activeSelf && m_shadow.activeSelf);
		Assert.Equal(T_LevelMgr.m_playerRespawnPoint.position, m_player.transform.position);
		Assert.Equal(T_LevelMgr.m_shadowRespawnPoint.position, m_shadow.transform.position);
		Assert.False(T_LevelMgr.m_playerDeathInst != null && T_LevelMgr.m_playerDeathInst.activeSelf);
		Assert.False(T_LevelMgr.m_shadowDeathInst != null && T_LevelMgr.m_shadowDeathInst.activeSelf);
	}

	[Fact]
	public void FallIntoDeadFieldCountsAndRespawnsBothRoles()
	{
		LoadSunLevel();
		Vector3 fall = new Vector3(3f, -11f, 0f);
		m_player.transform.position = fall;
		m_shadow.transform.position += Vector3.right * 2f;
		LevelPart("DeadFieldPlayer").SendMessage("OnTriggerEnter2D", RoleCollider(m_player));
		Frames(1);

		Assert.False(m_player.activeSelf);
		Assert.True(T_LevelMgr.m_playerDeathInst.activeSelf);
		Assert.Equal(fall, T_LevelMgr.m_playerDeathInst.transform.position);
		Assert.Equal(1, Markers().childCount);
		Assert.Equal(fall, Markers().GetChild(0).position);
		Assert.Equal(1, Deaths());
		Assert.Equal(1, Saved().m_iDeathByFallCnt);
		CrossPlatformInputManager.SetAxis("Horizontal", 1f);
		Frames(3);
		Assert.Equal(0f, m_shadow.GetComponent<Rigidbody2D>().velocity.x);	// input locked

		WaitRespawn();
		AssertBackAtSpawn();
		Frames(3);
		Assert.Equal(10f, m_player.GetComponent<Rigidbody2D>().velocity.x);

		// the dead field was reset with the level (no exit came): a new fall counts, the corpse replays
		m_player.transform.position = fall;
		LevelPart("DeadFieldPlayer").SendMessage("OnTriggerEnter2D", RoleCollider(m_player));
		Frames(1);
		Assert.Equal(2, Deaths());
		WaitRespawn();
		AssertBackAtSpawn();
		AssertNoErrors();
	}

	// The shadow dying while the player's respawn runs adds its marker and corpse but no count;
	// after the respawn a death counts again and clears the last markers.
	[Fact]
	public void SecondDeathDuringRespawnAddsMarkerButNoCount()
	{
		LoadSunLevel();
		GameObject trap = AddPiece("Trap", true);
		trap.AddComponent<TrapNormal>();
		Frames(1);
		trap.SendMessage("OnTriggerEnter2D", RoleCollider(m_player));
		Seconds(0.5f);
		Vector3 shadowPos = m_shadow.transform.position;
		trap.SendMessage("OnTriggerEnter2D", RoleCollider(m_shadow));
		Frames(1);

		Assert.False(m_shadow.activeSelf);
		Assert.True(T_LevelMgr.m_shadowDeathInst.activeSelf);
		Assert.Equal(shadowPos, T_LevelMgr.m_shadowDeathInst.transform.position);
		Assert.Equal(2, Markers().childCount);
		Assert.Equal(1, Deaths());
		Assert.Equal(1, Saved().m_iDeathByTrapCnt);

		WaitRespawn();
		AssertBackAtSpawn();
		trap.SendMessage("OnTriggerEnter2D", RoleCollider(m_shadow));
		Frames(1);
		Assert.Equal(2, Deaths());
		Assert.Equal(1, Markers().childCount);
		WaitRespawn();
		AssertBackAtSpawn();
		AssertNoErrors();
	}

	// Each cause counts under its type; the shadow is safe in the player's dead field; the trap
	// platform kills after its delay and is reset with the level.
	[Fact]
	public void DeathsCountByCause()
	{
		LoadSunLevel();
		LevelPart("DeadFieldPlayer").SendMessage("OnTriggerEnter2D", RoleCollider(m_shadow));
		Frames(1);
		Assert.True(m_shadow.activeSelf);
		Assert.Equal(0, Deaths());
		LevelPart("DeadFieldShadow").SendMessage("OnTriggerEnter2D", RoleCollider(m_shadow));
		WaitRespawn();

		GameObject monster = Object.Instantiate(GamePrefabs.BuildMonsterNormal());
		Frames(1);
		monster.SendMessage("OnCollisionEnter2D", new Collision2D(RoleCollider(m_player), monster.GetComponent<Collider2D>()));
		WaitRespawn();

		GameObject platform = AddPiece("TrapPlatform", false);
		SpriteRenderer sprite = GamePrefabs.AddSprite(platform);
		Sprite closed = sprite.sprite;
		SMPlatformTrap trap = platform.AddComponent<SMPlatformTrap>();
		trap.m_TrapSprite = GamePrefabs.BlankSprite("Trap");
		Frames(1);
		platform.SendMessage("OnCollisionEnter2D", new Collision2D(RoleCollider(m_player), platform.GetComponent<Collider2D>()));
		Frames(1);
		Assert.Same(trap.m_TrapSprite, sprite.sprite);
		Assert.True(m_player.activeSelf);
		Seconds(0.25f);
		Assert.False(m_player.activeSelf);
		WaitRespawn();
		AssertBackAtSpawn();
		Assert.Same(closed, sprite.sprite);

		DataInfo saved = Saved();
		Assert.Equal(new[] { 1, 1, 1, 3 }, new[] { saved.m_iDeathByFallCnt, saved.m_iDeathByMonsterCnt, saved.m_iDeathByTrapCnt, saved.m_iDeathCnt });
		AssertNoErrors();
	}
}
