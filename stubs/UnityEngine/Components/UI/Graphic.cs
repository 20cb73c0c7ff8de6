// Stand-in for the Unity engine (UnityEngine.UI.Graphic): base of UI graphics, with a tint.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
