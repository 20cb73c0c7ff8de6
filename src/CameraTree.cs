/*
 * Relays animation-end callbacks to target through SendMessage, as onCameraAnimEnd or
 * onCameraTrailAnimationEnd, and does nothing when no target is set.
 */
using UnityEngine;

public class CameraTree : MonoBehaviour 
{
	public Transform target;

	public void onAnimationEnd()
	{
		if (target != null)
		{
			target.SendMessage("onCameraAnimEnd");
		}
	}
	
	public void onTrailAnimationEnd()
	{
		if (target != null)
		{
			target.SendMessage("onCameraTrailAnimationEnd");
		}
	}
}
