// Stand-in for the Unity engine (UnityEngine.CanvasGroup): group alpha and input flags.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
