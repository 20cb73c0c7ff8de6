/*
 * Moves the platform through m_targetPoints in order and then back to its start position, each leg
 * lerped over m_fMovingTime and followed by m_fWaitTime. Without m_bTrigger it loops on its own
 * from Start and Reset; with it, DoTrigger starts each leg, or with m_bTriggerLoop only the first,
 * after which Update keeps advancing.
 */
using UnityEngine;

public class MoveablePlatform : SMComponent, ITriggerTarget {
	public float m_fMovingTime = 1f;
	public float m_fWaitTime = 2f;
	public bool m_bTrigger;
	public bool m_bCarryPlayer = true;
	public Transform[] m_targetPoints;
	public bool m_bTriggerLoop;
	
	private int m_iCurStep;
	private int m_iTargetPoints;
	private bool m_bMoving;
	private bool m_bWaiting;
	
	private Vector3 m_vInitPos;
	private Vector3 m_vTargetPos;
	private Vector3 m_vStartPos;
	private Vector3 m_vCurStep;
	private float m_fCurTime;
	private Transform m_parent;
	// Use this for initialization
	void Start () {
		m_vInitPos = transform.position;
		m_iTargetPoints = m_targetPoints.Length;

		if(!m_bTrigger)
		{
			onMoveToTarget();
		}
	}
	
	public override void Reset()
	{
		transform.position = m_vInitPos;
		m_iCurStep = 0;
		m_bMoving = false;
		
		if(!m_bTrigger)
		{
			onMoveToTarget();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(m_bMoving)
		{
			m_fCurTime += Time.deltaTime;
			// Lerp clamps at 1, so during the wait the platform holds at the target.
			transform.position = Vector3.Lerp( m_vStartPos, m_vTargetPos, m_fCurTime/m_fMovingTime ); 
			if(m_fCurTime >= m_fMovingTime + m_fWaitTime)
			{
				m_bMoving = false;
				if(!m_bTrigger || m_bTriggerLoop )
				{
					m_iCurStep++;
					onMoveToTarget();
				}
			}
		}
	}
	
	public void DoTrigger(GameObject obj = null, TriggerInfo value = null)
	{
		// Accepted when idle or already arrived and waiting; triggers in the middle of a leg are
		// ignored.
		if(!m_bMoving || m_fCurTime >= m_fMovingTime )
		{
			onMoveToTarget();
			if(!m_bTriggerLoop)
			{
				// Increments after the target is chosen, so the next trigger goes to the following
				// point.
				m_iCurStep ++;
			}
		}
	}
	
	public void DoEnterTrigger()
	{}
	
	public void DoExitTrigger()
	{}
	
	public void onMoveToTarget()
	{
		// Steps 0..N-1 select the points and step N the start position; with two points the order
		// is p0, p1, start, p0, and so on.
		m_iCurStep = m_iCurStep % (m_iTargetPoints+1);
		if(m_iCurStep < m_iTargetPoints)
		{
			m_vTargetPos = m_targetPoints[m_iCurStep].position;
		}
		else
		{
			m_vTargetPos = m_vInitPos;
		}
		
		m_vStartPos = this.transform.position;
		m_fCurTime = 0;
		m_bMoving = true;
	}
	
	void OnCollisionEnter2D(Collision2D other)
	{
		if(m_bCarryPlayer && T_UtilityMgr.isRole(other.gameObject.tag))
		{
			other.gameObject.transform.SetParent(transform);
		}
	}
	
	void OnCollisionExit2D(Collision2D other)
	{
		if(m_bCarryPlayer && T_UtilityMgr.isRole(other.gameObject.tag))
		{
			other.gameObject.transform.SetParent(null);
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		if(T_UtilityMgr.isRole(other.gameObject.tag))
		{
			if((other.transform.parent != null) && T_UtilityMgr.isRole(other.transform.parent.tag))
			{
				//parent is player. cause in hight fall. player is attached to a player missing object.
				other.transform.parent.transform.SetParent(null);
			}
			else
			{
				other.gameObject.transform.SetParent(null);
			}
		}
	}
}
