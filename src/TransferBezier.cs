using UnityEngine;

/// <summary>
/// Transfer effect: carries its object along a quadratic Bezier curve from start to end, then
/// announces the end (TransferEvent) with the tag of the role it carries.
/// </summary>
public class TransferBezier : MonoBehaviour
{
	// 控制点高出中点的比例 (相对起点到终点的距离)
	private float		m_fLiftRatio = 0.5f;

	private string		m_strTag;
	private Vector3		m_vStart;
	private Vector3		m_vControl;
	private Vector3		m_vEnd;
	private float		m_fTime;
	private float		m_fAcceleration;
	private bool		m_bDead;
	private float		m_fCurTime;
	private bool		m_bRunning = false;

	/// <summary>
	/// acceleration shapes the speed: below 0 it starts fast and slows down, above 0 the reverse,
	/// 0 is even. The whole way always takes `time`.
	/// </summary>
	public void StartTransfer(string tag, Vector3 start, Vector3 end, float time, float acceleration, bool bDead)
	{
		m_strTag = tag;
		m_vStart = start;
		m_vEnd = end;
		m_vControl = (start + end) * 0.5f + Vector3.up * (Vector3.Distance(start, end) * m_fLiftRatio);
		m_fTime = time;
		m_fAcceleration = acceleration;
		m_bDead = bDead;
		m_fCurTime = 0.0f;
		m_bRunning = true;

		transform.position = start;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if (!m_bRunning)
			return;

		m_fCurTime += Time.deltaTime;
		float u = m_fTime > 0.0f ? Mathf.Min(1.0f, m_fCurTime / m_fTime) : 1.0f;
		// 曲线上的进度: 匀加速, k 在 (-1, 1) 内, 速度从 1-k 变到 1+k, 不会倒退
		float k = m_fAcceleration / (1.0f + Mathf.Abs(m_fAcceleration));
		float t = u + k * u * (u - 1.0f);
		transform.position = (1 - t) * (1 - t) * m_vStart + 2 * (1 - t) * t * m_vControl + t * t * m_vEnd;

		if (u >= 1.0f)
		{
			m_bRunning = false;
			string type = m_bDead ? TransferEvent.EVENT_DEAD_TRANSFER_END : TransferEvent.EVENT_TRANSFER_END;
			Singleton<T_EventMgr>.Instance.dispatchEvent(new TransferEvent(type, m_strTag, m_vEnd));
		}
	}
}
