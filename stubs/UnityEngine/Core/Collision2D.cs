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

		// The incoming object: that of the collider's attached Rigidbody2D, else the collider's own.
		public GameObject gameObject { get { Transform t = transform; return t != null ? t.gameObject : null; } }

		public Transform transform
		{
			get
			{
				if (collider == null) return null;
				Rigidbody2D body = collider.attachedRigidbody;
				return body != null ? body.transform : collider.transform;
			}
		}
	}
}
