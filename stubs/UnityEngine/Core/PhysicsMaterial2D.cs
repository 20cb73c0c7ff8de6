// Stand-in for the Unity engine (UnityEngine): PhysicsMaterial2D (a Collider2D's sharedMaterial),
// as state.
namespace UnityEngine
{
	public class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D()
		{
		}

		public PhysicsMaterial2D(string name)
		{
			this.name = name;
		}

		public float friction { get; set; } = 0.4f;

		public float bounciness { get; set; }
	}
}
