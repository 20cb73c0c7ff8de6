using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Swings the angle of the camera's Twirl effect back and forth. T_LevelMgr enables it on the
/// levels whose LevelInfo.IsTwirl is set.
/// </summary>
public class TwirlAnim : MonoBehaviour
{
	public float	m_fMaxAngle = 50.0f;
	public float	m_fPeriod = 4.0f;

	private Twirl	m_twirl;
	private float	m_fCurTime = 0.0f;

	void Start()
	{
		m_twirl = GetComponent<Twirl>();
	}

	void Update()
	{
		m_fCurTime += Time.deltaTime;
		if (m_twirl != null)
		{
			m_twirl.angle = m_fMaxAngle * Mathf.Sin(m_fCurTime * 2.0f * Mathf.PI / m_fPeriod);
		}
	}
}
