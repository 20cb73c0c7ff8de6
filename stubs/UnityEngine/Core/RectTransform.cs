// Stand-in for the Unity engine (UnityEngine): RectTransform, the Transform of UI objects
// (AddComponent<RectTransform> puts it in the Transform's place). anchoredPosition is kept as
// the local x/y position (anchors taken at the parent's pivot).
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_localPosition.x, m_localPosition.y); }
			set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
		}
	}
}
