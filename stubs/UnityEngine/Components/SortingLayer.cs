// Stand-in for the Unity engine (UnityEngine.SortingLayer): a sorting layer value; the game only
// keeps one in a serialized field and never reads it.
namespace UnityEngine
{
	public struct SortingLayer
	{
	}
}
