/*
 * Wraps the Google Play Games platform behind a lazily created singleton. It reports whether the
 * local user is signed in, starts sign-in and logs the outcome, and opens the platform's
 * leaderboard and achievement screens.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameService  {

    public const string leaderboardListAssetName = "Leaderboards";

    private static GameService instance;

    private LeaderboardList leaderboardList;

    public Action<GameService> onAuthenticated;

    public static GameService Instance {
        get {
            if (instance == null) {
                instance = new GameService ();
            }
            return instance;
        }
    }

    /// <summary>
    /// Loads the leaderboard list asset from Resources on first access and caches it. If the asset
    /// is missing the load returns null, so the next access tries the load again.
    /// </summary>
    private LeaderboardList LeaderboardList {
        get {
            if (leaderboardList == null) {
                leaderboardList = Resources.Load<LeaderboardList> (leaderboardListAssetName);
            }
            return leaderboardList;
        }
    }

    public bool IsAuthenticated {
        get {
            return PlayGamesPlatform.Instance.localUser.authenticated;
        }
    }

    public void Authenticate () {
        PlayGamesPlatform.Instance.localUser.Authenticate ((bool success) => {
            Debug.Log ("GPGS Authenticated: " + success);
        });
    }

    public void ReportLeaderboards () {
		
    }

    public void OpenLeaderboards () {
        PlayGamesPlatform.Instance.ShowLeaderboardUI ();
    }

    public void OpenAchievements () {
        PlayGamesPlatform.Instance.ShowAchievementsUI ();
    }
}
