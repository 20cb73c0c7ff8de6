// Stand-in for the Unity engine (UnityEngine): Rigidbody2D as state. No gravity and no motion:
// AddForce changes the velocity at the next fixed step (force / mass * fixedDeltaTime, or
// impulse / mass); kinematic bodies take no forces.
namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1,
	}

	public class Rigidbody2D : Component
	{
		private Vector2 m_pendingVelocity;

		public Vector2 velocity { get; set; }

		public bool isKinematic { get; set; }

		public float mass { get; set; } = 1f;

		public float gravityScale { get; set; } = 1f;

		public void AddForce(Vector2 force)
		{
			AddForce(force, ForceMode2D.Force);
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			float m = mass > 0f ? mass : 1f;
			float scale = mode == ForceMode2D.Impulse ? 1f / m : Time.fixedDeltaTime / m;
			m_pendingVelocity = new Vector2(m_pendingVelocity.x + force.x * scale, m_pendingVelocity.y + force.y * scale);
		}

		// Called by UnityHost after FixedUpdate in each fixed step.
		internal void ApplyForces()
		{
			if (!isKinematic)
			{
				Vector2 v = velocity;
				velocity = new Vector2(v.x + m_pendingVelocity.x, v.y + m_pendingVelocity.y);
			}
			m_pendingVelocity = new Vector2(0f, 0f);
		}
	}
}
