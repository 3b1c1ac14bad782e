// Stand-in for the App42 SDK's validation namespace (com.shephertz.app42.paas.sdk.csharp.validation):
// the scripts import it and use nothing from it.
namespace com.shephertz.app42.paas.sdk.csharp.validation
{
	internal static class Nothing
	{
	}
}
