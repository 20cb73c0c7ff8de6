// Stand-in for the Unity engine (UnityEngine.Camera): orthographic and perspective projection
// between world and screen (full-screen viewport of Screen.width x Screen.height), the camera
// at its transform position looking along its forward (+z unrotated).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float depth;
		public int cullingMask = -1;

		private float m_fAspect;

		// Width / height of the screen unless set.
		public float aspect
		{
			get { return m_fAspect > 0f ? m_fAspect : (float)Screen.width / (float)Screen.height; }
			set { m_fAspect = value; }
		}

		// Half extents of the view at view depth z.
		private void HalfSize(float z, out float halfW, out float halfH)
		{
			if (orthographic)
				halfH = orthographicSize;
			else
				halfH = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			halfW = halfH * aspect;
		}

		// x, y in pixels from the bottom left; z is the depth in world units in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfW, halfH;
			HalfSize(v.z, out halfW, out halfH);
			if (halfW == 0f || halfH == 0f)
				return new Vector3(0f, 0f, v.z);
			return new Vector3((v.x / halfW + 1f) * 0.5f * Screen.width, (v.y / halfH + 1f) * 0.5f * Screen.height, v.z);
		}

		// z of the point is the depth in world units in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfW, halfH;
			HalfSize(position.z, out halfW, out halfH);
			Vector3 v = new Vector3((position.x / Screen.width * 2f - 1f) * halfW, (position.y / Screen.height * 2f - 1f) * halfH, position.z);
			return transform.position + transform.rotation * v;
		}
	}
}
