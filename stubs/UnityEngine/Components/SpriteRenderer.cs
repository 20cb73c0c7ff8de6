// Stand-in for the Unity engine (UnityEngine.SpriteRenderer): the sprite shown and its tint.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
