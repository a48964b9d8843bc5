// Stand-in for the Unity engine's 2D physics parts that the scripts call. There is no collision
// simulation: a body only moves by its velocity, and contacts are delivered by the example host.
namespace UnityEngine
{
	public class Rigidbody2D : Behaviour
	{
		public Vector2 velocity;
		public float mass = 1;
		/// <summary>A force acting for one physics step, as the engine's default force mode.</summary>
		public void AddForce(Vector2 force) { velocity = velocity + force * (Time.fixedDeltaTime / mass); }
		internal void Simulate(float dt) { transform.position = transform.position + (Vector3)(velocity * dt); }
	}

	public class Collider2D : Behaviour { }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
	public class BoxCollider2D : Collider2D { }
	public class BoxCollider : Behaviour { }

	public class Collision2D
	{
		public Collision2D(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
	}
}
