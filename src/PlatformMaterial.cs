/*
 * While a role is inside this trigger, the non-trigger colliders on m_targetCollider use
 * m_fFriction and m_fBounciness; on exit the values saved in Start are written back. The values
 * are changed on each collider's sharedMaterial, so any other collider using the same
 * PhysicsMaterial2D asset sees them too.
 */
using UnityEngine;

public class PlatformMaterial : MonoBehaviour {
	public float m_fFriction;
	public float m_fBounciness;
	public Transform m_targetCollider;
	private Collider2D[]		     m_colliders;
	/// <summary>
	/// Saved friction (x) and bounciness (y), indexed like m_colliders; trigger colliders keep a
	/// zero entry.
	/// </summary>
	private Vector2[]				 m_params;
	// Use this for initialization
	void Start () {
		if(m_targetCollider != null)
		{
			m_colliders = m_targetCollider.GetComponents<Collider2D> ();
			
			m_params = new Vector2[m_colliders.Length];
			for (int i = 0; i < m_colliders.Length; i++) {
				if (!m_colliders [i].isTrigger) {
					if (m_colliders [i].sharedMaterial != null) {
						m_params [i] = new Vector2 (m_colliders [i].sharedMaterial.friction, m_colliders[i].sharedMaterial.bounciness);
					} else {
						// 0.4 and 0 are Unity's default 2D friction and bounciness for a collider
						// with no material.
						m_params [i] = new Vector2 (0.4f, 0f);
					}
				}
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(T_UtilityMgr.isRole(other.gameObject.tag) == false)
		{
			return;
		}
		
		
		// Nothing was cached when m_targetCollider was unset.
		if(m_colliders == null || m_params == null) return;
		for(int i = 0 ; i < m_colliders.Length ; i++)
		{
			if(!m_colliders[i].isTrigger)
			{
				PhysicsMaterial2D mat;
				if(m_colliders[i].sharedMaterial!= null)
				{
					mat = m_colliders[i].sharedMaterial;
				}
				else
				{
					// A collider without a material gets a new one so the values can be set; on
					// exit it gets Unity's default friction 0.4 and bounciness 0.
					mat = new PhysicsMaterial2D(gameObject.name);
					m_colliders[i].sharedMaterial = mat;
				}
				
				if(mat != null)
				{
					mat.friction = m_fFriction;
					mat.bounciness = m_fBounciness;
				}
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		if(T_UtilityMgr.isRole(other.gameObject.tag) == false)
		{
			return;
		}
		if(m_colliders == null || m_params == null || m_colliders.Length!=m_params.Length) return;

		for(int i = 0 ; i < m_colliders.Length ; i++)
		{
			if(!m_colliders[i].isTrigger && m_colliders[i].sharedMaterial!= null)
			{
				m_colliders[i].sharedMaterial.friction = m_params[i].x;
				m_colliders[i].sharedMaterial.bounciness = m_params[i].y;
			}
		}
	}
}
