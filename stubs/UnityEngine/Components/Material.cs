// Stand-in for the Unity engine (UnityEngine.Material): textures by property name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;

		private Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		// The renderer this material was instanced for (Renderer.material), if any.
		internal Renderer m_owner;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_textures = new Dictionary<string, Texture>(source.m_textures);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Texture GetTexture(string name)
		{
			Texture tex;
			return m_textures.TryGetValue(name, out tex) ? tex : null;
		}

		public void SetTexture(string name, Texture value) { m_textures[name] = value; }
	}
}
