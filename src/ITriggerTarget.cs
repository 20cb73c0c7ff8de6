using UnityEngine;

/// <summary>
/// Something a switch, button or level trigger acts on.
/// </summary>
public interface ITriggerTarget
{
	void DoTrigger(GameObject obj = null, TriggerInfo value = null);
	void DoEnterTrigger();
	void DoExitTrigger();
}
