// Stand-in for Unity's BoxCollider2D (UnityEngine): a box of size times the transform's scale,
// turned with the transform's rotation about z.
namespace UnityEngine
{
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override bool GetShape(out Physics2D.Shape shape)
		{
			GetPlacement(out Vector2 position, out float angle, out Vector2 scale);
			var half = new Vector2(System.Math.Abs(size.x * scale.x) / 2f, System.Math.Abs(size.y * scale.y) / 2f);
			shape = Physics2D.Shape.Box(position, half, angle);
			return true;
		}
	}
}
