// Stand-in for the social-network plug-in (Twitter, Facebook; global namespace): there is no
// network here, so nobody is signed in; login, logout and post are logged, and login and post
// answer false.
using UnityEngine;

public static class SocialSignIn
{
	public static bool Login(string provider)
	{
		Debug.Log("SocialSignIn.Login " + provider + ": not signed in");
		return false;
	}

	public static void Logout(string provider)
	{
		Debug.Log("SocialSignIn.Logout " + provider);
	}

	public static bool Post(string provider, string message)
	{
		Debug.Log("SocialSignIn.Post " + provider + " '" + message + "': not signed in");
		return false;
	}
}
