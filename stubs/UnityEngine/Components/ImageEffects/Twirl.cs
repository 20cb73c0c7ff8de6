// Stand-in for the Unity engine (UnityStandardAssets.ImageEffects.Twirl, Standard Assets): the
// twirl effect's settings, no rendering.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Twirl : MonoBehaviour
	{
		public float angle = 50f;
	}
}
