// Stand-in for Unity's CircleCollider2D (UnityEngine): a circle of radius times the larger scale.
namespace UnityEngine
{
	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool GetShape(out Physics2D.Shape shape)
		{
			GetPlacement(out Vector2 position, out float angle, out Vector2 scale);
			float s = System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y));
			shape = Physics2D.Shape.Circle(position, radius * s);
			return true;
		}
	}
}
