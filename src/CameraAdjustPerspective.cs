/*
 * Sets the perspective camera's field of view to the value the game manager supplies. It applies
 * this at Start and on every camera-adjust event, and unregisters the listener on destroy.
 */
using UnityEngine;

public class CameraAdjustPerspective : MonoBehaviour 
{
	private Camera m_camera;

	void Start () 
	{
		Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_CAMERA_ADJUST, this.gameObject, "onAdjustCamera");
		
		m_camera = GetComponent<Camera>();
		
		UpdateFOV();
	}

	void onAdjustCamera(TriggerEvent evt)
	{
		UpdateFOV();
	}

	void UpdateFOV()
	{
		// The write is skipped while no Camera component has been found.
		if (m_camera)
		{
			m_camera.fieldOfView = Singleton<T_GameMgr>.Instance.getPrespectiveFOV();
		}
	}
	
	void OnDestroy()
	{
		if (Singleton<T_EventMgr>.Instance)
		{
			Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_CAMERA_ADJUST,this.gameObject);
		}
	}
}
