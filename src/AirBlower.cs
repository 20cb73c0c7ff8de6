/*
 * Pushes a role that enters the trigger. On entry it zeroes the role's velocity, starts its
 * auto-jump and applies one force of the configured size. The flag set on entry and cleared on
 * exit limits this to one push per visit.
 */
using UnityEngine;

// 气流
public class AirBlower : MonoBehaviour
{
	// 横向推动力度
	public float m_HorizontalForce = 0.0f;
	// 纵向推动力度
	public float m_VerticalForce = 0.0f;
	
	private bool m_bAlreadyTriggered = false;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!m_bAlreadyTriggered)
		{
			if (T_UtilityMgr.isRole(other.gameObject.tag))
			{
				m_bAlreadyTriggered = true;
				
				Rigidbody2D body2d = other.GetComponentInParent<Rigidbody2D>();
				PlayerControllerBase playerCtl = other.GetComponentInParent<PlayerControllerBase>();
				
				if (body2d != null && playerCtl != null)
				{
					playerCtl.startAutoJump();
					// Zeroing velocity first makes the launch the same however fast the role was
					// moving when it came in.
					body2d.velocity = new Vector2(0, 0);
					body2d.AddForce(new Vector2(m_HorizontalForce, m_VerticalForce));
				}
				
			}
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (T_UtilityMgr.isRole(other.gameObject.tag))
		{
			m_bAlreadyTriggered = false;
		}
	}
}
