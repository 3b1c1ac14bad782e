// Stand-in for Unity's RaycastHit2D (UnityEngine): the collider hit by Physics2D.RaycastAll.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider;
	}
}
