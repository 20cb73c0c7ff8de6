// Stand-in for the Unity engine (UnityEngine.UI.Slider): a value kept within minValue..maxValue.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		public float minValue = 0f;
		public float maxValue = 1f;

		private float m_Value;

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
		}
	}
}
