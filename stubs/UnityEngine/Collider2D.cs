// Stand-in for Unity's Collider2D (UnityEngine): the base of the 2D shapes Physics2D.Simulate tests.
// A bare Collider2D (AddComponent<Collider2D>) has no shape and touches nothing.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;

		/// <summary>The shape in world space, or false when there is none.</summary>
		internal virtual bool GetShape(out Physics2D.Shape shape)
		{
			shape = default(Physics2D.Shape);
			return false;
		}

		/// <summary>World position, rotation (radians about z) and scale of the transform.</summary>
		internal void GetPlacement(out Vector2 position, out float angle, out Vector2 scale)
		{
			Vector3 p = transform.position;
			Quaternion q = transform.rotation;
			position = new Vector2(p.x, p.y);
			angle = 2f * (float)System.Math.Atan2(q.z, q.w);
			scale = new Vector2(1f, 1f);
			for (Transform t = transform; t != null; t = t.parent)
			{
				scale = new Vector2(scale.x * t.localScale.x, scale.y * t.localScale.y);
			}
		}
	}
}
