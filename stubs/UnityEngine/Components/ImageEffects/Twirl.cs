// Stand-in for the Unity engine (UnityStandardAssets.ImageEffects.Twirl, Standard Assets): the
// twirl effect's settings, no rendering.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Twirl : MonoBehaviour
	{
		public Vector2 radius = new Vector2(0.3f, 0.3f);
		public float angle = 50f;
		public Vector2 center = new Vector2(0.5f, 0.5f);
	}
}
