// Stand-in for the Unity engine (UnityEngine.Texture): base of textures, with a size.
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_iWidth;
		protected int m_iHeight;

		protected Texture() { }

		public int width { get { return m_iWidth; } }
		public int height { get { return m_iHeight; } }
	}
}
