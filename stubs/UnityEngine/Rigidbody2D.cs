// Stand-in for Unity's Rigidbody2D (UnityEngine): the state Physics2D.Simulate moves (mass 1).
namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag;
		public float gravityScale = 1f;
		public bool isKinematic;

		/// <summary>Impulse: velocity += force / mass, mass being 1.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity = velocity + force;
		}
	}
}
