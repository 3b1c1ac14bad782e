// Stand-in for Unity's AOT.MonoPInvokeCallbackAttribute: only the namespace is imported.
namespace AOT
{
	[System.AttributeUsage(System.AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : System.Attribute
	{
		public MonoPInvokeCallbackAttribute(System.Type type)
		{
		}
	}
}
