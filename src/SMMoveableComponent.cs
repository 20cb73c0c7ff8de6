/*
 * After StartToMove, slides the object from start to target, then holds it for the wait time
 * before the move ends.
 */
using UnityEngine;

public class SMMoveableComponent : SMComponent
{
	private Vector3 m_vStartPoint;
	private Vector3 m_vTargetPoint;
	private bool m_bMoving = false;
	private float m_fCurTime = 0;
	private float m_fMoveTime = 0;
	private float m_fWaitTime = 0;
	
	void Update()
	{
		UpdateMoving();
	}
	
	protected void UpdateMoving()
	{
		if( m_bMoving && m_bMoving )
		{
			m_fCurTime += Time.deltaTime;
			
			// E.g. move time 2 and wait 1: halfway at 1 s, at the target from 2 s since Lerp
			// clamps, finished at 3 s.
			transform.position = Vector3.Lerp( m_vStartPoint, m_vTargetPoint, m_fCurTime / m_fMoveTime );
			
			if( ( m_fCurTime >= m_fMoveTime + m_fWaitTime ) )
			{
				m_bMoving = false;
			}
		}
	}
	
	//Target move to here
	protected void StartToMove( Vector3 vStartPos, Vector3 vTargetPos, float fMovingTime, float fWaitingTime = 0 )
	{
		m_vTargetPoint = vTargetPos;
		m_vStartPoint = vStartPos;
		m_fMoveTime = fMovingTime;
		m_fWaitTime = fWaitingTime;
		m_fCurTime = 0;
		m_bMoving = true;
	}
}
