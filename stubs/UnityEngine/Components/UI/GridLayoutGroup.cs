// Stand-in for the Unity engine (UnityEngine.UI.GridLayoutGroup): grid cell size and spacing (no
// layout pass).
using UnityEngine;

namespace UnityEngine.UI
{
	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing = Vector2.zero;
	}
}
