// Stand-in for the Unity engine (UnityEngine.Renderer): visibility, material and sorting.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		private Material m_sharedMaterial;

		// As Unity: the first read makes this renderer's own copy of the shared material (also after
		// Instantiate, as the copy then still points at the original's instance).
		public Material material
		{
			get
			{
				if (m_sharedMaterial != null && m_sharedMaterial.m_owner != this)
				{
					Material inst = new Material(m_sharedMaterial);
					inst.name = m_sharedMaterial.name + " (Instance)";
					inst.m_owner = this;
					m_sharedMaterial = inst;
				}
				return m_sharedMaterial;
			}
			set { m_sharedMaterial = value; }
		}

		public Material sharedMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; }
		}
	}
}
