// Stand-in for the Unity engine (UnityEngine.UI.ScrollRect): the scrolled content.
using UnityEngine;

namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
	}
}
