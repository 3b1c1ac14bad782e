// Stand-in for Unity's Physics2D (UnityEngine): a plain 2D step (filled in below).
namespace UnityEngine
{
	public static class Physics2D
	{
		internal static void Simulate(float dt) { }
	}
}
