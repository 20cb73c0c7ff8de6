// Stand-in for the Unity engine (UnityEngine.TrailRenderer): a renderer of a trail.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
	}
}
