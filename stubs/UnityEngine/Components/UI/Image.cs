// Stand-in for the Unity engine (UnityEngine.UI.Image): a UI sprite.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
