// Stand-in for the Unity engine (UnityEngine.Texture2D): a readable RGBA32 texture. Pixels live in
// one array (copied by Instantiate); SetPixel stores 8 bits a channel, clamped to 0..1, as RGBA32
// does; coordinates outside the texture repeat (the default wrap mode).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private Color[] m_pixels;

		// Unity leaves new pixels undefined; here they start clear (0, 0, 0, 0).
		public Texture2D(int width, int height)
		{
			m_iWidth = width;
			m_iHeight = height;
			m_pixels = new Color[width * height];
		}

		private int Index(int x, int y)
		{
			x %= m_iWidth;
			if (x < 0)
				x += m_iWidth;
			y %= m_iHeight;
			if (y < 0)
				y += m_iHeight;
			return y * m_iWidth + x;
		}

		private static float Quantize(float c) { return Mathf.Round(Mathf.Clamp01(c) * 255f) / 255f; }

		public Color GetPixel(int x, int y) { return m_pixels[Index(x, y)]; }

		public void SetPixel(int x, int y, Color color)
		{
			m_pixels[Index(x, y)] = new Color(Quantize(color.r), Quantize(color.g), Quantize(color.b), Quantize(color.a));
		}

		// Uploads to the GPU in Unity; pixels here are already where readers look.
		public void Apply() { }
	}
}
