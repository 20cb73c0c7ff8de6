// Stand-in for the Unity engine (UnityEngine): Physics2D overlap queries, answered from the
// shapes of the active, enabled Collider2Ds whose layer is in the mask (triggers included).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);	// all but "Ignore Raycast"

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
		{
			Vector2 min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
			Vector2 max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
			return Query(layerMask, c => c.OverlapsArea(min, max));
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return Query(layerMask, c => c.OverlapsCircle(point, radius));
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			return Query(layerMask, c => c.OverlapsArea(point, point));
		}

		private static Collider2D[] Query(int layerMask, Func<Collider2D, bool> test)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (GameObject go in UnityHost.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Component c in go.m_components)
				{
					Collider2D col = c as Collider2D;
					if (col != null && col.IsAlive && col.enabled && test(col))
						hits.Add(col);
				}
			}
			return hits.ToArray();
		}
	}
}
