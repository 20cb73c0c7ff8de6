// Stand-in for the Unity engine (UnityEngine.CanvasGroup): group alpha.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}
