// Stand-in for Unity's ForceMode2D (UnityEngine): only Impulse is used.
namespace UnityEngine
{
	public enum ForceMode2D
	{
		Impulse = 1
	}
}
