/*
 * Makes the camera trail a target with SmoothDamp. It shifts ahead in the direction of fast
 * horizontal movement and clamps the aim point to a rectangle. MoveToTarget overrides this with a
 * linear timed move, after which following resumes. Start must run before Update, because it
 * records the z offset and the last target position that each frame's delta uses.
 */
using UnityEngine;

public class CameraFollowWithBoundary : MonoBehaviour 
{
	public Transform target;
	public Transform boundary;
	// 阻尼
	public float damping = 1;
	
	// 镜头往移动方向偏移量
	public float lookAheadFactor = 3;
	
	// 镜头偏移量复原速度
	public float lookAheadReturnSpeed = 0.5f;
	
	// 丢失距离
	public float lookAheadMoveThreshold = 0.5f;
	
	// 边界偏移量
	public float boundaryOffset = 0.1f;
	
	// 边界左侧X轴坐标
	public float boundaryLeftX = -9.25f;
	
	// 边界右侧X轴坐标
	public float boundaryRightX = 9.25f;
	
	// 边界X上侧Y轴坐标
	public float boundaryTopY = 0.79f;
	
	// 边界X下限Y坐标
	public float boundaryBottonY = -0.81f;
	
	// 是否直接移动到点
	private bool m_bMoveToTarget = false;

	private float m_OffsetZ;
	private Vector3 m_LastTargetPosition;
	private Vector3 m_CurrentVelocity;
	private Vector3 m_LookAheadPos;
	
	private Vector3 m_vStartPos;
	// 目标点
	private Vector3 m_vTargetPos;
	
	private float m_fCurTime;
	// 移动所需时间
	private float m_fMovingTime;


	void Start () 
	{
		m_LastTargetPosition = target.position;
		// Keeping this z offset means following changes only x and y; the camera's z stays at
		// target z plus the offset.
		m_OffsetZ = (transform.position - target.position).z;
	}
	
	public void MoveToTarget(Vector3 target, float movingTime)
	{
		// The move starts from the camera's current position, and Update lerps from here to the
		// given point over movingTime seconds.
		m_vStartPos = transform.position;
		m_vTargetPos = target;
		m_fMovingTime = movingTime;
		
		m_fCurTime = 0.0f;
		m_bMoveToTarget = true;
	}
	
	// 计算边界值
	void CaculateBoundary()
	{
		// Resets the bounds to the same defaults the fields start with.
		boundaryLeftX = -9.25f;
		boundaryRightX = 9.25f;
		boundaryTopY = 0.79f;
		boundaryBottonY = -0.81f;
	}
	// Update is called once per frame
	void Update () 
	{
		if(m_bMoveToTarget)
		{
			m_fCurTime += Time.deltaTime;
			// Lerp clamps t to [0,1], so the final frame lands exactly on the target even when
			// time overshoots; e.g. movingTime 2 and elapsed 2.03 gives t 1.015, which yields the
			// target.
			transform.position = Vector3.Lerp(m_vStartPos, m_vTargetPos, m_fCurTime / m_fMovingTime);
			if(m_fCurTime >= m_fMovingTime)
			{
				m_bMoveToTarget = false;
			}
			return;
		}
		
		float xMoveDelta = (target.position - m_LastTargetPosition).x;

		// Look-ahead jumps to lookAheadFactor units only when the target moves more than the
		// threshold in one frame; e.g. a 0.6 move right gives (3,0,0). Otherwise the offset eases
		// back toward zero at lookAheadReturnSpeed per second.
		bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;

		if (updateLookAheadTarget) 
		{
			m_LookAheadPos = lookAheadFactor * Vector3.right * Mathf.Sign(xMoveDelta);
		} 
		else 
		{
			m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos, Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);
		}

		Vector3 aheadTargetPos = target.position + m_LookAheadPos + Vector3.forward * m_OffsetZ;

		// 检查边界
		CheckBoundary(ref aheadTargetPos);

		Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);

		// Equal left and right bounds pin the camera's x to 0, not to the shared bound value.
		if (Mathf.Equals(boundaryLeftX, boundaryRightX))
			newPos.x = 0;

		transform.position = newPos;
		
		// This is recorded after positioning, so the next frame's delta covers exactly one frame
		// of target motion.
		m_LastTargetPosition = target.position;
	}
	
	// 检查边界
	void CheckBoundary(ref Vector3 pos)
	{		
		// 左边界
		if(pos.x < boundaryLeftX - boundaryOffset)
		{
			// A clamp starts only once the point is more than boundaryOffset past a bound, and
			// then snaps to the bound itself; e.g. with left -9.25 and offset 0.1, x -9.3 stays
			// but x -9.4 becomes -9.25.
			pos.x = boundaryLeftX;
		}
		
		// 右侧边界
		if(pos.x > boundaryRightX + boundaryOffset)
			pos.x = boundaryRightX;
		
		// 上限边界
		if(pos.y > boundaryTopY + boundaryOffset)
			pos.y = boundaryTopY;
		
		// 下限边界
		if(pos.y < boundaryBottonY - boundaryOffset)
			pos.y = boundaryBottonY;
	}
}
