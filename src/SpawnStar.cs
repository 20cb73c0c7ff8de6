/*
 * Throws a collectible star in an arc and hands out an item when a role touches it. LaunchStar
 * turns the collider off and sets a velocity tilted 5 degrees left or right of straight up.
 * FixedUpdate moves the star by that velocity plus a growing gravity term. Once the star falls
 * below its start height it stops and turns the collider back on.
 */
using UnityEngine;

public class SpawnStar : MonoBehaviour {

	public float				m_fForce = 5f;
	public float				m_fAngleOffset = 5f;
	public float				m_fGravity = -10f;
	public int					m_iItemID = 10101;
	public int					m_iItemCnt = 1;		

	private Vector3				m_vMoveSpeed;
	private Vector3				m_vGravitySpeed = Vector3.zero;
	private float				m_fLastingTime;
	private float				m_fStandardAngle = 90f;
	private Vector3				m_fCurAngle;
	private Vector3				m_vStartPos;
	private BoxCollider2D		m_collider;
	private string				m_strPoolName;
	private bool				m_bStartLaunch = false;
	private float				m_fAngle;

	void Awake() {
		m_collider = transform.GetComponent<BoxCollider2D>();
	}

	void FixedUpdate() {
		if(!m_bStartLaunch) { return; }

		// Gravity speed grows linearly with flight time: with -10 and a 0.02 step, after five
		// steps the time is 0.1 and the downward speed is 1.
		m_vGravitySpeed.y = m_fGravity * (m_fLastingTime += Time.fixedDeltaTime);

		transform.Translate(m_vMoveSpeed * Time.fixedDeltaTime);
		transform.Translate(m_vGravitySpeed * Time.fixedDeltaTime);

		var pos = transform.position;
		// The collider comes back only below the launch point, so the star can be collected only
		// after it falls back down.
		if(pos.y < m_vStartPos.y) {
			m_bStartLaunch = false;
			if(m_collider != null) {
				m_collider.enabled = true;
			}
		}
	}

	public void LaunchStar(Vector3 pos, string poolName) {
		if(m_collider != null) {
			m_collider.enabled = false;
		}

		m_strPoolName = poolName;

		m_vStartPos = pos;
		transform.localPosition = m_vStartPos;
		m_fLastingTime = 0f;

		// randomDir returns 1 or -1 with equal odds, so with the defaults the angle is 85 or 95
		// degrees, and rotating the right vector by it and scaling by 5 gives a mostly upward
		// velocity.
		m_fAngle = m_fStandardAngle - (randomDir() * m_fAngleOffset);
		m_vMoveSpeed = Quaternion.Euler(new Vector3(0f, 0f, m_fAngle)) * Vector3.right * m_fForce;
		m_bStartLaunch = true;
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if(T_UtilityMgr.isRole(other.gameObject.tag)) {
			// The star returns to its pool only if the pool name is registered, but the item is
			// granted either way.
			if(PathologicalGames.PoolManager.Pools.ContainsKey(m_strPoolName)) {
				PathologicalGames.PoolManager.Pools[m_strPoolName].Despawn(transform);
			}

			Singleton<T_ItemMgr>.Instance.onGetItem(m_iItemID, m_iItemCnt);
		}
	}	

	private int randomDir() {
		return Random.Range(0, 10) < 5 ? 1 : -1;
	}
}
