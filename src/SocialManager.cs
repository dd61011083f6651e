using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using PlayFab.ClientModels;
using PlayFab;
using System;
using GooglePlayGames;


#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class SocialManager : MonoBehaviour {
    public bool IsConnectedToGooglePlayService;

    private static SocialManager instance;

    public static SocialManager GetInstance() {
        if (instance == null) {
            instance = new GameObject("SocialManager").AddComponent<SocialManager>();
        }
        return instance;
    }

    public void Init() {
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.DebugLogEnabled = false;
    }

    public bool CheckGoogleConnection() {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    public bool ConnectToGooglePlayServices(Action<bool> pLoginResult = null) {

        if (!IsConnectedToGooglePlayService) {
            Social.localUser.Authenticate(success => {
                IsConnectedToGooglePlayService = success;
                if (pLoginResult != null) {
                    pLoginResult(success);
                }
            });
        }

        return IsConnectedToGooglePlayService;
    }

    // attach this to the achievement button
    public void ShowAchievement() {
        if (Social.localUser.authenticated) {
            Social.ShowAchievementsUI();
        } else {
        }
    }

    public void UnlockAchievement(string pKey) {
        Social.ReportProgress(pKey, 100.0f, (bool success) => {
            
        });
    }

    // attach this to the leaderboard button
    public void ShowLeaderboard() {
        if (Social.localUser.authenticated) {
            Social.ShowLeaderboardUI();
        } else {
        }
    }

    // call this function and pass a long variable with the score that you want to report


    public void ReportScore(long pScore, string leaderboardID)
    {
        Social.ReportScore(pScore, leaderboardID, (bool success) => {
        });
    }
}
