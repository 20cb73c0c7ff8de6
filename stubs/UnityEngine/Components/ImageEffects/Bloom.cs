// Stand-in for the Unity engine (UnityStandardAssets.ImageEffects.Bloom, Standard Assets): the
// bloom effect's settings, no rendering.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : MonoBehaviour
	{
		public float bloomIntensity = 0.5f;
	}
}
