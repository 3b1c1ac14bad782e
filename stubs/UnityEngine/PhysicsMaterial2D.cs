// Stand-in for Unity's PhysicsMaterial2D (UnityEngine): bounciness used by Physics2D.Simulate.
namespace UnityEngine
{
	public sealed class PhysicsMaterial2D : Object
	{
		public float bounciness;
	}
}
