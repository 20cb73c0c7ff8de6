/*
 * Respawns any role that enters the trap's trigger, using the trap death type.
 */
using UnityEngine;

public class TrapNormal : SMComponent {

	void OnTriggerEnter2D(Collider2D other) {
		if(T_UtilityMgr.isRole(other.gameObject.tag)) {
			Singleton<T_GameMgr>.Instance.Respawn(other.tag, eDeathType.E_DEATH_TRAP);
		}
	}
}
