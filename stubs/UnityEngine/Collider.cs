// Stand-in for Unity's 3D Collider (UnityEngine): type only, no 3D physics.
namespace UnityEngine
{
	public class Collider : Component
	{
	}
}
