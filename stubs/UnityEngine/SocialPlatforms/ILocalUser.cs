// Stand-in for Unity's ILocalUser (UnityEngine.SocialPlatforms): whether the user is signed in,
// and the sign-in itself.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}
}
