/*
 * On DoTrigger, slides m_TargetTrap from its start position to m_TargetPoint over m_fDropTime,
 * then snaps it back, hiding it when m_bTriggerOnce is set until Reset shows it again; triggers
 * during a drop are ignored.
 */
using UnityEngine;

public class MoveableTrap : SMComponent, ITriggerTarget {
	public float m_fDropTime = 1f;
	public Transform m_TargetPoint;
	public Transform m_TargetTrap;
	public bool m_bTriggerOnce;
	
	private Vector3 m_vInitPos;
	private bool m_bStartDrop;
	private float m_fCurDropTime;
	private string m_strDefaultAudio = "Play_sfx_knife";
	
	void Start () {
		if(m_TargetTrap != null)
		{
			m_vInitPos = m_TargetTrap.transform.position;
		}
	}
	
	public override void Reset()
	{
		if(m_bTriggerOnce && m_TargetTrap != null)
		{
			m_TargetTrap.gameObject.SetActive(true);
		}
	}
	
	void Update () {
		
		if(m_bStartDrop && m_TargetPoint != null)
		{
			m_fCurDropTime += Time.deltaTime;
			m_TargetTrap.transform.position = Vector3.Lerp(m_vInitPos, m_TargetPoint.transform.position,m_fCurDropTime/m_fDropTime);
			if(m_fCurDropTime >= m_fDropTime)
			{
				m_bStartDrop = false;
				// Example with m_fDropTime 1: the trap reaches the target on the frame the timer
				// passes 1 s and is returned to its start on that same frame.
				m_TargetTrap.transform.position = m_vInitPos;
				if(m_bTriggerOnce)
				{
					m_TargetTrap.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void DoTrigger(GameObject owner = null, TriggerInfo value = null)
	{
		if(!m_bStartDrop)
		{
			m_fCurDropTime = 0f;
			m_bStartDrop = true;
			string strAudioName = (m_strAudio == string.Empty) ? m_strDefaultAudio : m_strAudio;
			playAudio(strAudioName);
		}
	}
	
	public void DoEnterTrigger()
	{}
	
	public void DoExitTrigger()
	{}
}
