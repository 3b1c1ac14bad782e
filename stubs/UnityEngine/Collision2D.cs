// Stand-in for Unity's Collision2D (UnityEngine): what OnCollisionEnter2D/Exit2D receive about the
// other side.
namespace UnityEngine
{
	public class Collision2D
	{
		public GameObject gameObject;
		public Collider2D collider;
		public ContactPoint2D[] contacts;
	}
}
