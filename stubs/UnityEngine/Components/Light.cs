// Stand-in for the Unity engine (UnityEngine.Light): a light's settings as plain state.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float range = 10f;
	}
}
