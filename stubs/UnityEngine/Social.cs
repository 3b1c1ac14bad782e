// Stand-in for Unity's Social (UnityEngine): no platform here, so the local user is never signed in
// and every report logs what it was asked and answers false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social.ReportScore " + score + " " + board);
			callback?.Invoke(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress " + achievementID + " " + progress);
			callback?.Invoke(false);
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated
			{
				get { return false; }
			}
		}
	}
}
