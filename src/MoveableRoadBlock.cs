/*
 * Moves between its start position and m_targetPoint, switching direction on each DoTrigger and
 * handing the motion to StartToMove with m_fMovingTime and m_fWaitingTime.
 */
using UnityEngine;

public class MoveableRoadBlock : SMMoveableComponent, ITriggerTarget {
	public Transform m_targetPoint;
	public float m_fWaitingTime;
	public float m_fMovingTime = 1f;
	
	private Vector3 m_vInitPos;
	private Vector3 m_vTargetPos;
	private Vector3 m_vStartPos;
	private Vector3 m_vEndPos;
	private bool m_bForward;
	private string m_strDefaultAudio = "Play_sfx_move";
	void Start () {
		m_bForward = true;
		m_vInitPos = transform.position;
		if(m_targetPoint != null)
		{
			m_vTargetPos = m_targetPoint.position;
		}
	}
	
	public override void Reset()
	{
		transform.position = m_vInitPos;
		m_bForward = true;
		if(m_targetPoint != null)
		{
			m_vTargetPos = m_targetPoint.position;
		}
	}
	
	public void DoTrigger(GameObject owner = null, TriggerInfo value = null)
	{
		// updatePos must run before the direction flips, because it picks the end from the current
		// m_bForward.
		updatePos();
		StartToMove(m_vStartPos, m_vEndPos, m_fMovingTime, m_fWaitingTime);
		m_bForward = !m_bForward;
		// An empty m_strAudio falls back to the default sound.
		string strAudioName = (m_strAudio == string.Empty) ? m_strDefaultAudio : m_strAudio;
		playAudio(strAudioName);
	}
	
	public void DoEnterTrigger()
	{}
	
	public void DoExitTrigger()
	{}
	
	public void updatePos()
	{
		m_vStartPos = this.transform.position;
		m_vEndPos =  m_bForward ? m_vTargetPos : m_vInitPos;
	}
}
