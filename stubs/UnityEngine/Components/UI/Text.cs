// Stand-in for the Unity engine (UnityEngine.UI.Text): the string a UI label shows.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
	}
}
