// Stand-in for the Unity engine (UnityEngine): LayerMask. Unity's built-in layers keep their
// numbers; the game's own layer names are numbered from 8 in the order they are first asked for.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] s_builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
		private static List<string> s_gameLayers = new List<string>();

		private int m_Mask;

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			int i = System.Array.IndexOf(s_builtIn, layerName);
			if (i >= 0)
				return i;
			i = s_gameLayers.IndexOf(layerName);
			if (i < 0)
			{
				if (s_gameLayers.Count >= 24)
					return -1;
				s_gameLayers.Add(layerName);
				i = s_gameLayers.Count - 1;
			}
			return 8 + i;
		}

		internal static void Reset()
		{
			s_gameLayers.Clear();
		}
	}
}
