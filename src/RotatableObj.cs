/*
 * Spins the object about z at m_fSpeed degrees per second, clockwise when m_bClockWise is set; it
 * starts in Start unless m_bIsTrigger holds, in which case only onTrigger starts it.
 */
using UnityEngine;

public class RotatableObj : MonoBehaviour 
{
	public bool m_bIsTrigger;
	public bool m_bClockWise = false;
	public float m_fSpeed;
	
	private int m_iSignal;
	private float m_fCurTime;
	private bool m_bRotating;

	void Start ()
	{
		m_iSignal =  m_bClockWise ? -1 : 1;
		if( !m_bIsTrigger )
		{
			m_bRotating = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_bRotating )
		{
			float fAngle = Time.deltaTime * m_iSignal * m_fSpeed;
			transform.Rotate( new Vector3( 0, 0, fAngle) );
		}
	}
	
	public void onTrigger()
	{
		m_bRotating = true;
	}
}
