// Stand-in for the Unity engine (UnityEngine): BoxCollider2D, a box of `size` around `offset`,
// scaled and turned with its transform (bounds are the box's axis-aligned extent).
using System;

namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				float ex = Math.Abs(size.x * scale.x) * 0.5f, ey = Math.Abs(size.y * scale.y) * 0.5f;
				Vector3 r = transform.right, u = transform.up;
				float hx = Math.Abs(r.x) * ex + Math.Abs(u.x) * ey;
				float hy = Math.Abs(r.y) * ex + Math.Abs(u.y) * ey;
				return new Bounds(WorldCenter(), new Vector3(hx * 2f, hy * 2f, 0f));
			}
		}
	}
}
