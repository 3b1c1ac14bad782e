// Stand-in for Unity's 3D Rigidbody (UnityEngine): type only, no 3D physics.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
	}
}
