using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// Player control through the level's own player (T_LevelMgr) and its ground probe.
public class PlayerTests : GameScene
{
	// The role of a loaded level, with its body, animator and controller.
	GameObject m_role;
	Rigidbody2D m_body;
	Animator m_anim;
	PlayerControllerBase m_base;

	void Take(GameObject role)
	{
		m_role = role;
		m_body = role.GetComponent<Rigidbody2D>();
		m_anim = role.GetComponentInChildren<Animator>();
		m_base = role.GetComponent<PlayerControllerBase>();
	}

	static void Axis(float value, int frames = 3)
	{
		CrossPlatformInputManager.SetAxis("Horizontal", value);
		Frames(frames);
	}

	[Fact]
	public void InputMovesTurnsJumpsSitsAndCanBeLocked()
	{
		StartAtLevel(2010);
		Take(T_LevelMgr.m_playerInst);
		Frames(5);
		Assert.True(m_base.isGrounded());

		Axis(1f);
		Assert.Equal(10f, m_body.velocity.x);
		Assert.True(m_role.transform.localScale.x > 0f);
		Axis(-1f);
		Assert.Equal(-10f, m_body.velocity.x);
		Assert.True(m_role.transform.localScale.x < 0f);
		Axis(0.1f);	// inside the dead zone
		Assert.Equal(0f, m_body.velocity.x);

		Press("Jump", 3);
		Assert.Equal(8f, m_body.velocity.y, 3);	// 400 x 0.02 s

		// only 5 s of unbroken idleness sits down (input resets the idle time), input stands up
		Axis(0f, 1);
		Seconds(3f);
		Axis(1f);
		Axis(0f, 1);
		Seconds(4.5f);
		Assert.False(m_anim.GetBool("Sit"));
		Seconds(1f);
		Assert.True(m_anim.GetBool("Sit"));
		Axis(1f);
		Assert.False(m_anim.GetBool("Sit"));

		// onTurn reverses the input (and turns the role), twice restores it
		m_base.onTurn();
		Axis(1f);
		Assert.Equal(-10f, m_body.velocity.x);
		Assert.True(m_role.transform.localScale.x < 0f);
		m_base.onTurn();
		Axis(1f);
		Assert.Equal(10f, m_body.velocity.x);

		// locked input: no move, no jump, speed shown as 0
		Singleton<T_LevelMgr>.Instance.SetPlayerInputState(true);
		Axis(-1f);
		Press("Jump", 3);
		Assert.Equal(10f, m_body.velocity.x);
		Assert.Equal(8f, m_body.velocity.y, 3);
		Assert.Equal(0f, m_anim.GetFloat("Speed"));
		Singleton<T_LevelMgr>.Instance.SetPlayerInputState(false);
		Axis(-1f);
		Assert.Equal(-10f, m_body.velocity.x);

		// the probe resized while facing left still reaches past the front edge: in the air, a wall
		// 0.01-0.03 (x scale) ahead of the collider is found
		m_base.updatePlayerOffset();
		float s = Mathf.Abs(m_role.transform.localScale.x);
		Bounds b = m_role.GetComponentInChildren<BoxCollider2D>().bounds;
		m_role.transform.position += Vector3.up * 2f;
		GameObject wall = new GameObject("Wall");
		wall.layer = LayerMask.NameToLayer("MiddleClip");
		wall.transform.position = new Vector3(b.min.x - 0.02f * s, b.center.y + 2f, 0f);
		wall.AddComponent<BoxCollider2D>().size = new Vector2(0.02f * s, 1.8f);
		Frames(2);
		Assert.True(m_base.isSideCollider());
		AssertNoErrors();
	}

	// Press Jump and run frames until the jump step has run (the role leaves the ground).
	Vector2 Jump()
	{
		CrossPlatformInputManager.SetButtonDown("Jump");
		for (int i = 0; i < 5 && m_base.isGrounded(); i++)
			Frames(1);
		CrossPlatformInputManager.SetButtonUp("Jump");
		return m_body.velocity;
	}

	// Both roles take the same input. Each jumps only on the ground its probe finds, away from it
	// (the shadow hangs under it, mirrored); the body leaves for PlayerJumpUp and returns to its
	// layer only once falling back.
	[Fact]
	public void JumpNeedsGroundAndRestoresLayerWhenFalling()
	{
		StartAtLevel(20500);
		Frames(5);
		GameObject[] roles = { T_LevelMgr.m_playerInst, T_LevelMgr.m_shadowInst };
		float[] up = { 1f, -1f };
		Vector3[] home = { roles[0].transform.position, roles[1].transform.position };
		Take(roles[0]);
		Rigidbody2D shadowBody = roles[1].GetComponent<Rigidbody2D>();
		PlayerControllerBase shadowBase = roles[1].GetComponent<PlayerControllerBase>();
		Assert.True(m_base.isGrounded() && shadowBase.isGrounded());

		for (int i = 0; i < 2; i++)
			roles[i].transform.position = home[i] + Vector3.up * 2f * up[i];
		Frames(2);
		Assert.False(m_base.isGrounded() || shadowBase.isGrounded());
		Press("Jump", 3);
		Assert.Equal(0f, m_body.velocity.y);
		Assert.Equal(0f, shadowBody.velocity.y);

		for (int i = 0; i < 2; i++)
			roles[i].transform.position = home[i];
		Frames(2);
		Assert.Equal(8f, Jump().y, 3);
		Assert.Equal(-8f, shadowBody.velocity.y, 3);
		for (int i = 0; i < 2; i++)
		{
			GameObject body = roles[i].transform.Find("PosAndScale").gameObject;
			Assert.Equal(LayerMask.NameToLayer("PlayerJumpUp"), body.layer);
			roles[i].transform.position = home[i] + Vector3.up * 2f * up[i];
			Frames(4);
			Assert.Equal(LayerMask.NameToLayer("PlayerJumpUp"), body.layer);
			roles[i].GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -5f * up[i]);
			Frames(2);
			Assert.Equal(LayerMask.NameToLayer(roles[i].tag), body.layer);
		}
		AssertNoErrors();
	}

	// A jump against a wall (the front probe) stops the run; away from it the run goes on.
	[Fact]
	public void JumpAgainstWallStopsTheRun()
	{
		StartAtLevel(2010);
		Take(T_LevelMgr.m_playerInst);
		Vector3 p = m_role.transform.position;
		GameObject wall = new GameObject("Wall");
		wall.layer = LayerMask.NameToLayer("MiddleClip");
		wall.transform.position = p + new Vector3(0.3f, 0.5f, 0f);
		wall.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 1.8f);
		Frames(5);

		Axis(-1f);
		Assert.Equal(new Vector2(-10f, 8f), Jump());
		Frames(5);
		m_body.velocity = Vector2.zero;
		Axis(1f);
		Assert.Equal(10f, m_body.velocity.x);
		Assert.Equal(new Vector2(0f, 8f), Jump());
		Frames(1);	// still rising: input toward the wall is ignored
		Assert.Equal(0f, m_body.velocity.x);
		AssertNoErrors();
	}
}
