/*
 * When a collider with the matching tag enters, respawns the player (or the shadow when
 * m_bIsPlayer is false) with a fall-down death. The flag blocks repeat respawns until something
 * exits or Reset runs.
 */
using UnityEngine;

// 各种死亡区域
public class DeadField : SMComponent 
{
	
	private bool m_bAlreadyTriggered = false;
	
	public bool m_bIsPlayer = true;

	
	public override void Reset()
	{
		base.Reset();
		
		m_bAlreadyTriggered = false;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!m_bAlreadyTriggered)
		{
			if ((m_bIsPlayer && T_UtilityMgr.isPlayer(other.gameObject.tag)) ||
				(!m_bIsPlayer && T_UtilityMgr.isShadow(other.gameObject.tag)))
			{
				m_bAlreadyTriggered = true;
				
				Singleton<T_GameMgr>.Instance.Respawn(other.gameObject.tag, eDeathType.E_DEATH_FALL_DOWN);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		// Any collider that exits re-arms the field, whatever its tag.
		m_bAlreadyTriggered = false;
	}
}
