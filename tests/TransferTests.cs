/*
 * Tests the portal and the transfer curve. Portal builds a trigger SMPortal inside the loaded
 * level, and the tests time when a role leaves, travels along the curve effect and reappears, and
 * which exit cancels the countdown. The curve test drives TransferBezier directly through
 * StartTransfer and records end events with a listener. It checks the path's timing and bow and
 * the event sent for both the normal and dead variants.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The portal (SMPortal) and the transfer curve (TransferBezier) T_LevelMgr drives.
public class TransferTests : GameScene
{
	// A portal in the level (0.5 s delay) with its destination.
	static GameObject Portal(Vector3 at, Vector3 destination)
	{
		Transform level = T_LevelMgr.m_levelInst.transform;
		GameObject go = new GameObject("Portal");
		// worldPositionStays is false and the world position is then set, so the portal lands at
		// the given point whatever the level's transform.
		go.transform.SetParent(level, false);
		go.transform.position = at;
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		SMPortal portal = go.AddComponent<SMPortal>();
		portal.m_fDelayTime = 0.5f;
		portal.m_Destination = new GameObject("Destination").transform;
		portal.m_Destination.SetParent(level, false);
		portal.m_Destination.position = destination;
		// One frame so the new portal's start-up callbacks run before any contact.
		Frames(1);
		return go;
	}

	[Fact]
	public void PortalSendsPlayerToDestination()
	{
		StartAtLevel(2010);
		GameObject player = T_LevelMgr.m_playerInst;
		Vector3 home = player.transform.position;
		Vector3 destination = new Vector3(4f, 3f, 0f);
		GameObject portal = Portal(home, destination);
		portal.SendMessage("OnTriggerEnter2D", RoleCollider(player));
		// At 0.3 s the delay is still running: the player is visible at home.
		Seconds(0.3f);
		Assert.True(player.activeSelf);
		Assert.Equal(home, player.transform.position);

		// At 0.6 s the player is hidden and the curve effect is active and has left the start
		// point.
		Seconds(0.3f);
		Assert.False(player.activeSelf);
		// Found by the clone name Unity gives an instantiated object; if absent, the next line
		// throws.
		GameObject curve = GameObject.Find("EffectTransferCurve(Clone)");
		Assert.True(curve.activeSelf);
		Assert.NotEqual(home, curve.transform.position);

		Seconds(0.8f);	// arrived, shown 0.5 s later
		// At 1.4 s the player already stands at the destination but stays hidden; at 1.9 s it
		// shows and the curve is off.
		Assert.Equal(destination, player.transform.position);
		Assert.False(player.activeSelf);
		Seconds(0.5f);
		Assert.True(player.activeSelf);
		Assert.Equal(destination, player.transform.position);
		Assert.False(curve.activeSelf);
		AssertNoErrors();
	}

	// The shadow goes alone; only its own leaving cancels the countdown.
	[Fact]
	public void PortalSendsShadowAndOnlyItsOwnExitCancels()
	{
		StartAtLevel(11000);
		GameObject player = T_LevelMgr.m_playerInst;
		GameObject shadow = T_LevelMgr.m_shadowInst;
		Vector3 home = shadow.transform.position;
		Vector3 playerHome = player.transform.position;
		Vector3 destination = new Vector3(2f, -3f, 0f);
		GameObject portal = Portal(home, destination);

		// The shadow leaving at 0.3 s stops its countdown: at 0.8 s it is still at home.
		portal.SendMessage("OnTriggerEnter2D", RoleCollider(shadow));
		Seconds(0.3f);
		portal.SendMessage("OnTriggerExit2D", RoleCollider(shadow));
		Seconds(0.5f);
		Assert.True(shadow.activeSelf);
		Assert.Equal(home, shadow.transform.position);

		portal.SendMessage("OnTriggerEnter2D", RoleCollider(shadow));
		Seconds(0.3f);
		// The player's exit leaves the shadow's countdown running, and the player stays in place
		// throughout.
		portal.SendMessage("OnTriggerExit2D", RoleCollider(player));
		Seconds(0.3f);
		Assert.False(shadow.activeSelf);
		// The shadow shows at the destination 2 s after its second enter.
		Seconds(1.4f);
		Assert.True(shadow.activeSelf);
		Assert.Equal(destination, shadow.transform.position);
		Assert.True(player.activeSelf);
		Assert.Equal(playerHome, player.transform.position);
		AssertNoErrors();
	}

	// Records the transfer ends (T_EventMgr listener).
	class TransferLog : MonoBehaviour
	{
		/// <summary>
		/// Ends in arrival order, so both count and content can be checked.
		/// </summary>
		public List<TransferEvent> ends = new List<TransferEvent>();

		/// <summary>
		/// Receives the event object T_EventMgr passes to the named method.
		/// </summary>
		void OnEnd(TransferEvent evt)
		{
			ends.Add(evt);
		}
	}

	// The curve starts fast (negative acceleration) and bows up, ends exactly at the end point in
	// its time, then announces the end once: the tag, the end point, and the dead variant.
	[Fact]
	public void CurveEndsOnceWithTagEndPointAndDeadVariant()
	{
		GameObject fx = new GameObject("Fx");
		// Starts inactive so the test can see StartTransfer activate it.
		fx.SetActive(false);
		TransferBezier bezier = fx.AddComponent<TransferBezier>();
		TransferLog log = new GameObject("Log").AddComponent<TransferLog>();
		Singleton<T_EventMgr>.Instance.addEventListener(TransferEvent.EVENT_TRANSFER_END, log.gameObject, "OnEnd");
		Singleton<T_EventMgr>.Instance.addEventListener(TransferEvent.EVENT_DEAD_TRANSFER_END, log.gameObject, "OnEnd");
		Vector3 a = new Vector3(0f, 0f, 0f), b = new Vector3(8f, 0f, 0f);

		// A 0.8 s trip over 8 units with acceleration -3; at half the time x is past 4.5, more
		// than half the distance, and y is above 1.
		bezier.StartTransfer("Shadow", a, b, 0.8f, -3f, false);
		Assert.True(fx.activeSelf);
		Assert.Equal(a, fx.transform.position);
		Seconds(0.4f);
		Assert.True(fx.transform.position.x > 4.5f && fx.transform.position.y > 1f);
		Assert.Empty(log.ends);
		Seconds(0.5f);
		// At 0.9 s it sits exactly at b; within ten frames exactly one end event has arrived.
		Assert.Equal(b, fx.transform.position);
		Frames(10);
		TransferEvent end = Assert.Single(log.ends);
		// Type, tag and end point are compared together as one array.
		Assert.Equal(new object[] { TransferEvent.EVENT_TRANSFER_END, "Shadow", b }, new object[] { end.type, end.strValue, end.vTargetPoint });

		// The reverse trip with zero acceleration and the dead flag must end with the
		// dead-transfer event, the Player tag and a.
		bezier.StartTransfer("Player", b, a, 0.8f, 0f, true);
		Seconds(0.9f);
		Assert.Equal(2, log.ends.Count);
		end = log.ends[1];
		Assert.Equal(new object[] { TransferEvent.EVENT_DEAD_TRANSFER_END, "Player", a }, new object[] { end.type, end.strValue, end.vTargetPoint });
		AssertNoErrors();
	}
}
