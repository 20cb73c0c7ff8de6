/*
 * Moves the platform, on DoTrigger, to the position carried in TriggerInfo, after m_fDelayTime and
 * at m_fSpeed units per second, either straight or in two axis-aligned legs through a corner
 * point. Update drives the time-based interpolation and snaps to the end once all legs are done,
 * while roles touching the platform are parented to it so they ride along.
 */
using UnityEngine;

public class MoveToTargetPlatform : SMPlatform, ITriggerTarget {
	public float m_fSpeed = 1f;
	public float m_fDelayTime;
	public bool m_bRightAngle;
	
	private Vector3 m_vTargetPos0;
	private Vector3 m_vTargetPos1;
	private float m_fDistance0;
	private float m_fDistance1;
	private Vector3 m_vInitPos;
	private bool m_bMoving;
	private Vector3 m_vStartPos;
	private float m_fMovingTime0;
	private float m_fMovingTime1;
	private float m_fCurMovingDis;
	private float m_fTimeCounter;
	private float m_fMovingTime;
	// Use this for initialization
	void Start () {
		m_vInitPos = transform.position;
	}
	
	public override void Reset()
	{
		transform.position = m_vInitPos;
		m_bMoving = false;
	}
	
	void Update () {
		if(m_bMoving)
		{
			m_fTimeCounter += Time.deltaTime;
			if(m_fTimeCounter < m_fDelayTime)
			{
				return;
			}
			if(m_fTimeCounter < m_fDelayTime + m_fMovingTime0)
			{
				// Legs under 0.01 s are skipped to avoid dividing by a near-zero time.
				if(m_fMovingTime0 >= 0.01f)
				{
					transform.position = Vector3.Lerp(m_vStartPos, m_vTargetPos0, (m_fTimeCounter - m_fDelayTime) / m_fMovingTime0);
				}
			}
			else if(m_fTimeCounter < m_fDelayTime + m_fMovingTime0 + m_fMovingTime1)
			{
				if(m_fMovingTime1 >= 0.01f)
				{
					transform.position = Vector3.Lerp(m_vTargetPos0, m_vTargetPos1, (m_fTimeCounter - m_fDelayTime - m_fMovingTime0) / m_fMovingTime1);
				}
			}
			if(m_fTimeCounter > m_fDelayTime + m_fMovingTime0 + m_fMovingTime1)
			{
				transform.position = m_vTargetPos1;
				m_bMoving = false;
			}
		}
	}
	
	public void DoTrigger(GameObject owner = null, TriggerInfo value = null)
	{
		if(value == null)
		{
			return;
		}
		m_vStartPos = this.transform.position;
		if(m_bRightAngle)
		{
			//触发后，以直角方向到达目标位置。
			float x =value.m_vPos.x - m_vStartPos.x < 0.01f ? value.m_vPos.x :m_vStartPos.x;
			float y =value.m_vPos.x - m_vStartPos.x < 0.01f ? m_vStartPos.y :value.m_vPos.y;
			m_vTargetPos0 = new Vector3(x,y,m_vStartPos.z);
			m_vTargetPos1 = value.m_vPos;
		}
		else
		{
			m_vTargetPos0 = m_vTargetPos1 = value.m_vPos;
		}
		
		m_fDistance0 = Vector3.Distance(m_vStartPos, m_vTargetPos0);
		m_fDistance1 = Vector3.Distance(m_vTargetPos0, m_vTargetPos1);
		
		// Each leg's time is its length over speed; e.g. from (0,0) to (3,4) at speed 1 the
		// straight path takes 5 s then 0 s, and the right-angle path 4 s then 3 s.
		m_fMovingTime0 = m_fDistance0 / m_fSpeed;
		m_fMovingTime1 = m_fDistance1 / m_fSpeed;
		if(m_fMovingTime0 + m_fMovingTime1 <= 0.01f)
		{
			return;
		}
		
		m_fTimeCounter = 0f;
		m_bMoving = true;
	}
	
	public void DoEnterTrigger()
	{}
	
	public void DoExitTrigger()
	{}
	
	void OnCollisionEnter2D(Collision2D other)
	{
		if(T_UtilityMgr.isRole(other.gameObject.tag))
		{
			other.gameObject.transform.SetParent(transform);
		}
	}
	
	void OnCollisionExit2D(Collision2D other)
	{
		if(T_UtilityMgr.isRole(other.gameObject.tag))
		{
			other.gameObject.transform.SetParent(null);
		}
	}
}
