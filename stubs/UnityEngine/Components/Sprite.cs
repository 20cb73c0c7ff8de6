// Stand-in for the Unity engine (UnityEngine.Sprite): a named piece of art. Unity makes sprites
// with Sprite.Create or in the editor; the stand-in lets the host make them with new.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}
