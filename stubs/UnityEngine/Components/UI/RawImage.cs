// Stand-in for the Unity engine (UnityEngine.UI.RawImage): a UI texture.
using UnityEngine;

namespace UnityEngine.UI
{
	public class RawImage : Graphic
	{
		public Texture texture;
	}
}
