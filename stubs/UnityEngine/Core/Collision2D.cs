// Stand-in for the Unity engine (UnityEngine): Collision2D, the contact that the host sends with
// OnCollisionEnter2D/Stay2D/Exit2D, as the physics engine would:
//   target.SendMessage("OnCollisionEnter2D", new Collision2D(otherCollider, targetCollider));
namespace UnityEngine
{
	public class Collision2D
	{
		// collider: the incoming collider (the other object); otherCollider: the receiver's own.
		public Collision2D(Collider2D collider, Collider2D otherCollider = null)
		{
			this.collider = collider;
			this.otherCollider = otherCollider;
		}

		public Collider2D collider { get; private set; }

		public Collider2D otherCollider { get; private set; }

		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
