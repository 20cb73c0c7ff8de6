// Stand-in for the Unity engine (UnityEngine): CircleCollider2D, a circle of `radius` around
// `offset`, scaled by the larger of its transform's x/y scale.
using System;

namespace UnityEngine
{
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal float WorldRadius()
		{
			Vector3 scale = transform.lossyScale;
			return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
		}

		public override Bounds bounds
		{
			get
			{
				float d = WorldRadius() * 2f;
				return new Bounds(WorldCenter(), new Vector3(d, d, 0f));
			}
		}

		internal override bool OverlapsCircle(Vector2 center, float r)
		{
			Vector3 c = WorldCenter();
			float dx = c.x - center.x, dy = c.y - center.y, sum = WorldRadius() + r;
			return dx * dx + dy * dy <= sum * sum;
		}

		internal override bool OverlapsArea(Vector2 min, Vector2 max)
		{
			Vector3 c = WorldCenter();
			float x = Math.Clamp(c.x, min.x, max.x), y = Math.Clamp(c.y, min.y, max.y);
			float dx = c.x - x, dy = c.y - y, r = WorldRadius();
			return dx * dx + dy * dy <= r * r;
		}
	}
}
