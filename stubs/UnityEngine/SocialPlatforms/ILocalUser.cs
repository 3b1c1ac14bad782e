// Stand-in for Unity's ILocalUser (UnityEngine.SocialPlatforms): whether the user is signed in.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}
