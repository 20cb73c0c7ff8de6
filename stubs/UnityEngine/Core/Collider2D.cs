// Stand-in for the Unity engine (UnityEngine): Collider2D. No physics runs; a collider is a shape
// in the world that Physics2D's overlap queries test (its axis-aligned world bounds).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		public Vector2 offset { get; set; }

		public PhysicsMaterial2D sharedMaterial { get; set; }

		// The Rigidbody2D that the collider moves with: on its object or the nearest parent.
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		public virtual Bounds bounds
		{
			get { return new Bounds(WorldCenter(), Vector3.zero); }
		}

		internal Vector3 WorldCenter()
		{
			Vector2 o = offset;
			return transform.TransformPoint(new Vector3(o.x, o.y, 0f));
		}

		internal virtual bool OverlapsArea(Vector2 min, Vector2 max)
		{
			Bounds b = bounds;
			Vector3 bmin = b.min, bmax = b.max;
			return bmin.x <= max.x && bmax.x >= min.x && bmin.y <= max.y && bmax.y >= min.y;
		}

		internal virtual bool OverlapsCircle(Vector2 center, float radius)
		{
			Bounds b = bounds;
			Vector3 bmin = b.min, bmax = b.max;
			float dx = center.x < bmin.x ? bmin.x - center.x : (center.x > bmax.x ? center.x - bmax.x : 0f);
			float dy = center.y < bmin.y ? bmin.y - center.y : (center.y > bmax.y ? center.y - bmax.y : 0f);
			return dx * dx + dy * dy <= radius * radius;
		}
	}
}
