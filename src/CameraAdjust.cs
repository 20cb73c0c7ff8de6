/*
 * Sets the orthographic camera's size so the visible width stays devWidth world units at any
 * screen aspect. It does this at Start and on each camera-adjust event, and removes the listener
 * on destroy.
 */
using UnityEngine;

// 调整相机宽高比
public class CameraAdjust : MonoBehaviour 
{
	// 设计时的原始宽度
	private float devWidth = 19.2f;

	void Start () 
	{
		Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_CAMERA_ADJUST, this.gameObject, "onAdjustCamera");
		
		UpdateFOV();
	}

	void UpdateFOV()
	{
		float curAspectRatio = (float)Screen.width / (float)Screen.height;
		
		// Half-height equals width / (2 × aspect); e.g. at 1920×1080 the aspect is about 1.778, so
		// the size is 19.2 / 3.556 = 5.4.
		GetComponent<Camera>().orthographicSize = devWidth / (2f * curAspectRatio);
	}

	void onAdjustCamera(TriggerEvent evt)
	{
		UpdateFOV();
	}

	void OnDestroy()
	{
		if (Singleton<T_EventMgr>.Instance)
		{
			Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_CAMERA_ADJUST,this.gameObject);
		}
	}
}
