using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class MonsterTests : GameScene
{
	static BoxCollider2D Solid(string name, Vector3 pos, float w, float h)
	{
		GameObject go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("MiddleClip");
		go.transform.position = pos;
		return GamePrefabs.Box(go, w, h, false);
	}

	static List<Transform> Spawned(string pool)
	{
		return PoolManager.Pools[pool].prefabPools[pool].spawned;
	}

	// The walking monster of level 20501 walks, turns at LevelTriggerTurnTo, stops at a
	// wall until its leg ends and turns away, is stomped once by a role on its head, kills a role.
	[Fact]
	public void WalkingMonsterWalksTurnsIsStompedOnceAndKills()
	{
		StartAtLevel(20501);
		GameObject monster = GameObject.Find("MonsterNormal");
		MonsterNormal ai = monster.GetComponent<MonsterNormal>();
		Rigidbody2D body = monster.GetComponent<Rigidbody2D>();
		Collider2D own = monster.GetComponent<CircleCollider2D>();
		Frames();
		Assert.Equal(-1.5f, body.velocity.x);
		Assert.Equal(1.5f, monster.GetComponent<Animator>().GetFloat("Speed"));

		GameObject turn = new GameObject("TurnTo");
		turn.AddComponent<LevelTriggerTurnTo>().m_bMonster = true;
		turn.SendMessage("OnTriggerEnter2D", own);
		Frames();
		Assert.Equal(1.5f, body.velocity.x);

		// a wall touching its front edge: no push until the leg ends and it turns
		Solid("Wall", monster.transform.position + new Vector3(0.8f, 0f, 0f), 0.6f, 1f);
		body.velocity = Vector2.zero;
		float scaleX = monster.transform.localScale.x;
		for (int i = 0; i < 300 && monster.transform.localScale.x == scaleX; i++)
		{
			Frames();
			Assert.Equal(0f, body.velocity.x);
		}
		Assert.Equal(-scaleX, monster.transform.localScale.x);
		Frames(5);
		Assert.Equal(-1.5f, body.velocity.x);

		// the role lands in its head trigger: stomp, one star, then it walks on
		Assert.False(PoolManager.Pools.ContainsKey("SpawnStar"));
		monster.SendMessage("OnTriggerEnter2D", PlayerCollider());
		Frames(5);
		Assert.True(ai.isTargetInTrampling());
		Assert.Equal(0f, body.velocity.x);
		Assert.Single(Spawned("SpawnStar"));
		Seconds(2);
		Assert.False(ai.isTargetInTrampling());
		Assert.False(ai.isTargetCanTrample());
		Assert.Equal(-1.5f, body.velocity.x);
		Assert.Single(Spawned("SpawnStar"));

		monster.SendMessage("OnCollisionEnter2D", new Collision2D(PlayerCollider(), own));
		Assert.False(T_LevelMgr.m_playerInst.activeSelf);
		AssertNoErrors();
	}

	// The jumping monster's jump step runs until it lands, then it idles and jumps back;
	// the ground it still touches before it leaves does not end the step.
	[Fact]
	public void JumpingMonsterStepEndsOnLanding()
	{
		GameObject monster = Object.Instantiate(GamePrefabs.BuildMonsterJump());
		Rigidbody2D body = monster.GetComponent<Rigidbody2D>();
		BoxCollider2D ground = Solid("Ground", Vector3.zero, 10f, 1f);
		Collision2D contact = new Collision2D(ground, monster.GetComponent<CircleCollider2D>());
		Frames(3);
		Vector2 jump = body.velocity;
		Assert.True(jump.x < 0f && jump.y > 0f);
		monster.SendMessage("OnCollisionStay2D", contact);
		Seconds(2);
		Assert.Equal(jump, body.velocity);

		monster.SendMessage("OnCollisionExit2D", contact);
		monster.SendMessage("OnCollisionStay2D", contact);
		Frames(3);
		Assert.Equal(jump, body.velocity);
		Seconds(1.2f);
		Assert.Equal(0f, body.velocity.x, 4);
		Assert.Equal(2f * jump.y, body.velocity.y, 4);
		AssertNoErrors();
	}

	static MonsterBornGroup Group(GameObject prefab, int count, string pool)
	{
		MonsterBornGroup group = new MonsterBornGroup();
		group.MonsterType = prefab.transform;
		group.iBornCnt = count;
		group.strPoolName = pool;
		return group;
	}

	// Groups spawn in order from their pools up to existCnt; the destroy door despawns
	// a monster and the freed slot lets the next group's monster out.
	[Fact]
	public void BornDoorSpawnsGroupsInOrderWithinExistCntAndDestroyDoorFreesASlot()
	{
		StartAtLevel();
		GameObject small = GamePrefabs.BuildMonsterNormal();
		small.name = "MonsterSmall";	// the door keys the prefab pool by the pool name
		GameObject doors = new GameObject("Doors");
		GameObject born = GamePrefabs.Node("BornDoor", doors, 5f, 0f);
		MonsterBornDoor door = born.AddComponent<MonsterBornDoor>();
		door.existCnt = 2;
		GamePrefabs.SetField(door, "MonsterBornGroups", new MonsterBornGroup[] {
			Group(small, 2, "MonsterSmall"), Group(GamePrefabs.BuildMonsterJump(), 1, "MonsterJump") });
		MonsterDestroyDoor destroy = GamePrefabs.Node("DestroyDoor", doors).AddComponent<MonsterDestroyDoor>();
		destroy.bornDoor = born.transform;

		Seconds(5);
		List<Transform> smalls = Spawned("MonsterSmall");
		Assert.Equal(2, smalls.Count);
		Assert.Equal(born.transform.position, smalls[1].position);
		Assert.False(PoolManager.Pools.ContainsKey("MonsterJump"));

		destroy.SendMessage("OnTriggerEnter2D", smalls[0].GetComponent<Collider2D>());
		Assert.False(smalls[0].gameObject.activeSelf);
		Seconds(3);
		Assert.Single(Spawned("MonsterSmall"));
		Assert.Single(Spawned("MonsterJump"));
		AssertNoErrors();
	}

	// A door started by its trigger spawns once triggered, its monster facing as TowardsLeft
	// says.
	[Fact]
	public void BornDoorStartedByTriggerFacesItsMonsters()
	{
		StartAtLevel();
		GameObject small = GamePrefabs.BuildMonsterNormal();
		small.name = "MonsterSmall";
		MonsterBornDoor door = GamePrefabs.Node("BornDoor", new GameObject("Doors"), 5f, 0f).AddComponent<MonsterBornDoor>();
		door.startByTrigger = true;
		GamePrefabs.SetField(door, "MonsterBornGroups", new MonsterBornGroup[] { Group(small, 1, "MonsterSmall") });
		Seconds(1);
		Assert.False(PoolManager.Pools.ContainsKey("MonsterSmall"));
		door.onTrigger();
		Seconds(1);
		Assert.Equal(-Mathf.Abs(small.transform.localScale.x), Spawned("MonsterSmall")[0].localScale.x);
		AssertNoErrors();
	}

	// T_ObjectCreatorMgr spawns a pooled star that rises out of reach, falls back below its
	// start and can then be picked up (item 2), going back to the pool.
	[Fact]
	public void PooledStarFliesThenCanBePickedUp()
	{
		StartAtLevel();
		Vector3 at = new Vector3(2f, 1f, 0f);
		Assert.True(Singleton<T_ObjectCreatorMgr>.Instance.CreateObjByType(T_ObjectCreatorMgr.eObjCreatorType.E_OBJ_CREATOR_STAR, at));
		Transform star = Spawned("SpawnStar")[0];
		BoxCollider2D box = star.GetComponent<BoxCollider2D>();
		Frames(10);
		Assert.True(star.position.y > at.y);
		Assert.False(box.enabled);
		Seconds(2);
		Assert.True(star.position.y < at.y);
		Assert.True(box.enabled);

		Assert.False(Singleton<T_ItemMgr>.Instance.isItemEnough(2, 1));
		star.SendMessage("OnTriggerEnter2D", PlayerCollider());
		Assert.True(Singleton<T_ItemMgr>.Instance.isItemEnough(2, 1));
		Assert.False(star.gameObject.activeSelf);
		Assert.Empty(Spawned("SpawnStar"));
		AssertNoErrors();
	}
}
