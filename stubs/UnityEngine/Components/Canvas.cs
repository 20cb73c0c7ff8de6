// Stand-in for the Unity engine (UnityEngine.Canvas): the camera a canvas draws with.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}
}
