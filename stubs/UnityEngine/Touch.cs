// Stand-in for Unity's Touch (UnityEngine): the screen position of the pointer Input reports.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position;
	}
}
