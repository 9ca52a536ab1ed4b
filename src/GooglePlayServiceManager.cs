/*
 * Sets up Google Play Games as the Unity Social platform and wraps sign-in, leaderboard and
 * achievement calls. Awake sets the static Instance and keeps the object across scenes. Start
 * builds a default client configuration, activates the platform and, when _authOnStart is set,
 * signs in and stores the result in isAuth. The two show methods sign in first when isAuth is
 * false and open the UI only if that sign-in succeeds. The two report methods call the callback
 * only on success.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

public class GooglePlayServiceManager : MonoBehaviour
{
    public static GooglePlayServiceManager Instance;

    [SerializeField]
    private bool _authOnStart = true;

    private bool isAuth;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("GooglePlayServiceManager start");
        var config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        if (_authOnStart)
            Social.localUser.Authenticate(success => {
                Debug.Log("GooglePlayServiceManager authen success:" + success);
                this.isAuth = success;  
            });
    }

    public void ShowLeaderBoard()
    {
        Debug.Log("GooglePlayServiceManager ShowLeaderBoard");
        // The sign-in attempted here does not update isAuth, so each later call made while signed
        // out signs in again before showing the UI.
        if (!isAuth)
        {
            Debug.Log("GooglePlayServiceManager ShowLeaderBoard Authen Fail");
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
            });
        } else
        {
            Debug.Log("GooglePlayServiceManager ShowLeaderBoard UI");
            Social.ShowLeaderboardUI();
        }
    }

    public void ShowAchievement()
    {
        if (!isAuth)
        {
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Debug.LogError("Sign in fail");
                }
            });
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    public void UnlockAchievement(string id, Action callback = null)
    {
        // A progress of 100 marks the achievement fully unlocked; a failed report skips the
        // callback without any message.
        Social.ReportProgress(id, 100, success => {
            if (success)
            {
                if (callback != null)
                {
                    callback();
                }
            }
        });
    }

    public void ReportScore(string id, int score, Action callback = null)
    {
        Social.ReportScore(score, id, success => {
            if (success)
            {
                if (callback != null)
                {
                    callback();
                }
            }
        });
    }
}
