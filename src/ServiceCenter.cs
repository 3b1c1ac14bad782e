using System;
using UnityEngine;
using UnityEngine.UI;

public class ServiceCenter : MonoBehaviour
{
    #region Internal

    #if (UNITY_IOS || UNITY_IPHONE) && !UNITY_EDITOR
    [System.Runtime.InteropServices.DllImport ("__Internal")]
        private static extern void _ReportAchievement(string achievementID, float progress);
    #endif
    #endregion

    private void Start()
    {
    }

    #region GameCenter Methods

    private static Action<bool> callbackBj;
    private static Action<bool> callbackBk;

    public void Authenticate(Action<bool> callback)
    {
        Social.localUser.Authenticate(callback);
    }

    public bool IsAuthenticated
    {
        get
        {
            return Social.localUser.authenticated;
        }
    }

    public void ReportAchievement(string achievementId, double progress)
    {
        if (IsAuthenticated)
        {
            Social.ReportProgress(achievementId, progress, success => 
            {
                if (success)
                {
                    Debug.Log("ServiceCenter.ReportAchievement: succeeded");

                }
                else
                {
                    Debug.Log("ServiceCenter.ReportAchievement: failed");

                }

            });
        }
        else
        {
            Debug.Log("ServiceCenter.ReportAchievement: failed - user not authenticated");
        }
    }

    public void ReportScore(string leaderboardId, long score)
    {
        if (IsAuthenticated)
        {
            Social.ReportScore(score, leaderboardId, success => {
                if (success)
                {
                    Debug.Log("ServiceCenter.ReportScore: succeeded");
                }
                else
                {
                    Debug.Log("ServiceCenter.ReportScore: failed");
                }
            });
        }
        else
        {
            Debug.Log("ServiceCenter.ReportScore: failed - user not authenticated");
        }
    }

    public void ShowAllLeaderboards()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowLeaderboard(string leaderboardId)
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAllAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public void ResetAllAchievements()
    {
    }

    public void SignOut()
    {
    }

    #endregion
}
