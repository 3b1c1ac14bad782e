// Stand-in for the App42 SDK's User response (com.shephertz.app42.paas.sdk.csharp.user): the user a
// user call created or found. The scripts only cast to it.
namespace com.shephertz.app42.paas.sdk.csharp.user
{
	public class User
	{
		readonly string userName;

		internal User(string userName)
		{
			this.userName = userName;
		}

		public override string ToString()
		{
			return userName;
		}
	}
}
