// Stand-in for Unity's Social (UnityEngine): no platform here, so the local user is never signed in:
// sign-in and every report log what they were asked and answer false; the leaderboard and
// achievements screens only log.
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

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social.ShowLeaderboardUI");
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social.ShowAchievementsUI");
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated
			{
				get { return false; }
			}

			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social.localUser.Authenticate: not signed in");
				callback?.Invoke(false);
			}
		}
	}
}
