using UnityEngine;

public class CameraUI : MonoBehaviour 
{
	public Transform m_FollowTarget;

	// Update is called once per frame
	void Update () 
	{
		if (m_FollowTarget != null)
		{
		}
	}
}
