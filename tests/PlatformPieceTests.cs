/*
 * Builds platform and helper pieces by hand inside a started level, with a sprite, a box collider
 * and optionally SMAlphaFade, as their prefabs would have. Collision and trigger messages plus
 * simulated time then drive them. Tests cover platforms that appear on contact, fade or shrink
 * away and come back on ResetPlatform, and a platform kept while either role touches it. Bouncy
 * steps, air blowers, rotating bridges, material zones and the sorting and animation-end helpers
 * are covered too. Events are counted by a probe registered on T_EventMgr.
 */
using UnityEngine;
using Xunit;
using P = GamePrefabs;

// Platforms and helpers: pieces built as their prefabs would be, inside a level.
public class PlatformPieceTests : GameScene
{
	/// <summary>
	/// Counts calls to On, the method name Listen registers.
	/// </summary>
	class Probe : MonoBehaviour { public int n; void On() { n++; } }

	// Unity sends OnTriggerStay2D in each physics step, after the scripts' FixedUpdate.
	class Contact : MonoBehaviour
	{
		/// <summary>
		/// Receiver of the stay message sent each FixedUpdate; contact lasts until this object is
		/// destroyed.
		/// </summary>
		public GameObject to;
		/// <summary>
		/// The collider passed along with every stay message.
		/// </summary>
		public Collider2D with;
		void FixedUpdate() { to.SendMessage("OnTriggerStay2D", with); }
	}

	/// <summary>
	/// Reads the SpriteRenderer colour's alpha, which the fade checks compare.
	/// </summary>
	static float Alpha(GameObject go) { return go.GetComponent<SpriteRenderer>().color.a; }
	/// <summary>
	/// Wraps the collider in a new Collision2D; msg picks enter, stay or exit, enter by default.
	/// </summary>
	static void Hit(GameObject go, Collider2D c, string msg = "OnCollisionEnter2D") { go.SendMessage(msg, new Collision2D(c)); }

	static Probe Listen(string evt)
	{
		Probe probe = new GameObject("Probe").AddComponent<Probe>();
		// Bound to On by name through SendMessage, so renaming the probe's method would silently
		// stop the counting.
		Singleton<T_EventMgr>.Instance.addEventListener(evt, probe.gameObject, "On");
		return probe;
	}

	static GameObject Piece(string name, bool fade = false)
	{
		GameObject go = NewLevelPiece(name);
		P.AddSprite(go);
		// The 2 by 0.5 box gives each piece the collider whose enabled flag tests check.
		P.Box(go, 2f, 0.5f, false);
		if (fade)
			go.AddComponent<SMAlphaFade>();
		return go;
	}

	[Fact]
	public void ContactPlatformsShowShrinkAndComeBackOnReset()
	{
		StartAtLevel(20500);
		Collider2D player = PlayerCollider();
		GameObject appear = Piece("Appear", true);
		SMPlatformAppear appearing = appear.AddComponent<SMPlatformAppear>();
		// Shown for 1 s, then faded out over 1 s.
		appearing.m_fShowTime = 1f;
		appearing.m_fFadeOutTime = 1f;
		GameObject obj = Piece("Object");
		Animation anim = obj.AddComponent<Animation>();
		obj.AddComponent<PlatformObjectAppear>();
		GameObject fadeIn = Piece("FadeAppear", true);
		fadeIn.AddComponent<FadeAppear>();
		GameObject hidden = Piece("Hidden");
		hidden.AddComponent<HiddenLevel>();
		GameObject scale = Piece("Scale");
		SMPlatformScale sc = scale.AddComponent<SMPlatformScale>();
		// Shrinks to zero over 1 s.
		sc.m_fMinScale = 0f;
		sc.m_fScaleTime = 1f;
		Probe probe = Listen(TriggerEvent.EVENT_PLATFORM_SCALE_END);
		// After one frame the appearing platform is transparent and the object's sprite is off.
		Frames();
		Assert.Equal(0f, Alpha(appear));
		Assert.False(obj.GetComponent<SpriteRenderer>().enabled);

		// Three pieces get a collision; the hidden level gets a trigger enter instead.
		foreach (GameObject go in new[] { appear, obj, scale })
			Hit(go, player);
		hidden.SendMessage("OnTriggerEnter2D", player);
		// At 0.6 s the appearing one is fully shown, the object's sprite and animation are on, and
		// the hidden piece is transparent while the player is inside.
		Seconds(0.6f);
		Assert.Equal(1f, Alpha(appear));
		Assert.True(obj.GetComponent<SpriteRenderer>().enabled && anim.isPlaying);
		Assert.Equal(0f, Alpha(hidden));
		hidden.SendMessage("OnTriggerExit2D", player);
		// Alpha must then lie between 0.5 and 0.85; the fade-in and hidden pieces are at 1 after
		// the exit.
		Seconds(1f);
		// Fade out began: the platform is no longer solid and fades over its 1 s; the shrunk one hides.
		Assert.False(appear.GetComponent<BoxCollider2D>().enabled);
		Assert.InRange(Alpha(appear), 0.5f, 0.85f);
		Assert.Equal(1f, Alpha(fadeIn));
		Assert.Equal(1f, Alpha(hidden));
		Assert.False(scale.GetComponent<SpriteRenderer>().enabled || scale.GetComponent<BoxCollider2D>().enabled);
		// No scale-end event reached the probe even though the piece shrank to zero.
		Assert.Equal(0, probe.n);

		Hit(appear, player); // triggered once
		// 0.8 s more brings the faded platform to 0.
		Seconds(0.8f);
		Assert.Equal(0f, Alpha(appear));
		// ResetPlatform must re-enable colliders, keep the appearing platform transparent and
		// restore the scale to 1; a later contact shows it again within 0.4 s.
		Singleton<T_LevelMgr>.Instance.ResetPlatform();
		Assert.True(appear.GetComponent<BoxCollider2D>().enabled && scale.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(0f, Alpha(appear));
		Assert.Equal(1f, scale.transform.localScale.x);
		Hit(appear, player);
		Seconds(0.4f);
		Assert.Equal(1f, Alpha(appear));
		AssertNoErrors();
	}

	[Fact]
	public void ActionPlatformStaysWhileEitherRoleTouches()
	{
		StartAtLevel(20500);
		Collider2D player = PlayerCollider(), shadow = RoleCollider(T_LevelMgr.m_shadowInst);
		GameObject go = Piece("ByAction", true);
		// Trigger once: after both roles leave it fades, and a later touch brings nothing back.
		go.AddComponent<SMPlatformAppearByAction>().m_bTriggerOnce = true;
		Frames();
		// Sixty frames of stay from both roles keep it showing.
		for (int i = 0; i < 60; i++)
		{
			Hit(go, player, "OnCollisionStay2D");
			Hit(go, shadow, "OnCollisionStay2D");
			Frames();
		}
		Assert.True(Alpha(go) > 0.9f);
		// The shadow still touches, so alpha stays above 0.9 for 0.5 s; once the shadow leaves too
		// it is gone, collider off, within 0.4 s.
		Hit(go, player, "OnCollisionExit2D");
		Seconds(0.5f);
		Assert.True(Alpha(go) > 0.9f);
		Hit(go, shadow, "OnCollisionExit2D");
		Seconds(0.4f);
		Assert.Equal(0f, Alpha(go));
		Assert.False(go.GetComponent<BoxCollider2D>().enabled);
		Hit(go, player, "OnCollisionStay2D");
		Seconds(0.4f);
		Assert.Equal(0f, Alpha(go));
		AssertNoErrors();
	}

	[Fact]
	public void StepsBlowersBridgesAndMaterialsActOnTheRole()
	{
		StartAtLevel(20500);
		GameObject role = T_LevelMgr.m_playerInst;
		Collider2D player = RoleCollider(role);
		Rigidbody2D body = role.GetComponent<Rigidbody2D>();
		Vector3 feet = role.transform.Find("PosAndScale/GroundCheck").position;

		// Bouncy step under the feet: bounces the grounded role, then cools down.
		GameObject step = P.Node("BouncyStep", T_LevelMgr.m_levelInst, feet.x, feet.y - 0.05f);
		step.layer = P.Layer("PlatformPlayer");
		P.Box(step, 1f, 0.1f, false);
		step.AddComponent<BouncyStep>();
		// Ten frames let the role settle before contact begins.
		Frames(10);
		Contact contact = new GameObject("Contact").AddComponent<Contact>();
		contact.to = step;
		contact.with = player;
		Frames(3);
		// Three frames of stay give an upward velocity; with speed cleared, twenty more frames of
		// stay give none.
		Assert.True(body.velocity.y > 0f);
		body.velocity = Vector2.zero;
		Frames(20);
		Assert.Equal(0f, body.velocity.y);
		// Ends the stay messages before the blower test.
		Object.Destroy(contact.gameObject);

		// Air blower: one push per stay, whatever the speed the role came with.
		AirBlower blower = P.Node("AirBlower", T_LevelMgr.m_levelInst).AddComponent<AirBlower>();
		blower.m_HorizontalForce = 50f;
		blower.m_VerticalForce = 100f;
		// The role comes in at -7 on x; after two enters and two frames the velocity is one step
		// of each force, e.g. 50 × 0.02 = 1 at a 0.02 s fixed step, so the old speed is gone and
		// the second enter added nothing.
		body.velocity = new Vector2(-7f, 0f);
		blower.SendMessage("OnTriggerEnter2D", player);
		blower.SendMessage("OnTriggerEnter2D", player);
		Frames(2);
		Assert.Equal(50f * Time.fixedDeltaTime, body.velocity.x, 3);
		Assert.Equal(100f * Time.fixedDeltaTime, body.velocity.y, 3);

		// Rotating bridge: turns for the lasting time, waits, turns again; the role's parent
		// controller hears it on and off.
		GameObject bridge = P.Node("Bridge", T_LevelMgr.m_levelInst);
		RotatableBridge rb = bridge.AddComponent<RotatableBridge>();
		rb.m_bOpened = rb.m_bClockWise = true;
		rb.m_fSpeed = 90f;
		// 90 degrees per second for 1 s, then 1 s of waiting.
		rb.m_fLastingTime = rb.m_fWaitingTime = 1f;
		bridge.SendMessage("OnTriggerEnter2D", player);
		Seconds(1f);
		// Clockwise, so after 1 s z is -90, 270 once wrapped by Mathf.Repeat; at 1.9 s it is still
		// waiting; at 3.1 s a second quarter turn puts it near 180.
		Assert.InRange(Mathf.Repeat(bridge.transform.eulerAngles.z, 360f), 266f, 274f);
		Seconds(0.9f);
		Assert.InRange(Mathf.Repeat(bridge.transform.eulerAngles.z, 360f), 266f, 274f);
		Seconds(1.2f);
		Assert.InRange(Mathf.Repeat(bridge.transform.eulerAngles.z, 360f), 176f, 184f);
		bridge.SendMessage("OnTriggerExit2D", player);

		// Material zone: the target's solid colliders take its values while a role is inside.
		GameObject target = P.Node("Target", T_LevelMgr.m_levelInst);
		// Three boxes on the target: one given its own material, one without, one trigger.
		BoxCollider2D solid = P.Box(target, 1f, 1f, false), bare = P.Box(target, 1f, 1f, false), trig = P.Box(target, 1f, 1f, true);
		solid.sharedMaterial = new PhysicsMaterial2D { friction = 0.4f };
		PlatformMaterial pm = P.Node("Zone", T_LevelMgr.m_levelInst).AddComponent<PlatformMaterial>();
		pm.m_targetCollider = target.transform;
		pm.m_fFriction = 0f;
		pm.m_fBounciness = 0.8f;
		Frames();
		pm.SendMessage("OnTriggerEnter2D", player);
		// On enter the solid ones take friction 0 and bounciness 0.8; the trigger keeps no
		// material.
		Assert.Equal(new Vector2(0f, 0.8f), new Vector2(solid.sharedMaterial.friction, bare.sharedMaterial.bounciness));
		Assert.Null(trig.sharedMaterial);
		pm.SendMessage("OnTriggerExit2D", player);
		// After exit both solid colliders report friction 0.4, and the bare one bounciness 0, the
		// values of the first one's original material.
		Assert.Equal(new Vector3(0.4f, 0.4f, 0f), new Vector3(solid.sharedMaterial.friction, bare.sharedMaterial.friction, bare.sharedMaterial.bounciness));
		AssertNoErrors();
	}

	// Helpers: AnimationEndMsg, MeshRendererLayer (SMAlphaFade runs in the platform tests).
	[Fact]
	public void HelpersHideSendAndSort()
	{
		GameObject go = new GameObject("Helper");
		// Inactive while configured, so activation runs the components with their fields already
		// set.
		go.SetActive(false);
		MeshRenderer mesh = go.AddComponent<MeshRenderer>();
		TrailRenderer trail = go.AddComponent<TrailRenderer>();
		MeshRendererLayer layer = go.AddComponent<MeshRendererLayer>();
		layer.m_sortingLayerName = "Front";
		layer.m_sortOrder = 7;
		AnimationEndMsg end = go.AddComponent<AnimationEndMsg>();
		end.m_strEventName = "EVENT_TEST_END";
		go.SetActive(true);
		// Both renderers get layer Front and order 7, joined into one string for a single
		// assertion.
		Assert.Equal("Front7Front7", mesh.sortingLayerName + mesh.sortingOrder + trail.sortingLayerName + trail.sortingOrder);

		Probe probe = Listen("EVENT_TEST_END");
		// With m_bDisActive false the end only sends the event; set true, it also deactivates the
		// object.
		go.SendMessage("OnAnimationEnd");
		Assert.True(go.activeSelf);
		Assert.Equal(1, probe.n);
		end.m_bDisActive = true;
		go.SendMessage("OnAnimationEnd");
		Assert.False(go.activeSelf);
		Assert.Equal(2, probe.n);
		AssertNoErrors();
	}
}
