// Stand-in for Unity's ContactPoint2D (UnityEngine): the normal points from the other collider
// towards the receiver.
namespace UnityEngine
{
	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
	}
}
