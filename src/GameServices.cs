/*
 * Static helpers that show the leaderboard and report scores through Google Play Games, which
 * Start activates as the Social platform. Sign-in results are broadcast through OnAutenticated.
 */
using UnityEngine;
using GooglePlayGames;

public class GameServices : MonoBehaviour
{
    /// <summary>
    /// The empty initial delegate lets the sign-in callback invoke it without a null check.
    /// </summary>
    public static System.Action<bool> OnAutenticated = delegate (bool a) { };


    // Use this for initialization
    void Start()
    {
        PlayGamesPlatform.Activate();
    }

    public static void ShowLeaderboard(string leaderborardId)
    {
        // Sign-in is asynchronous, so on first use the leaderboard UI is requested once
        // authentication has succeeded.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                OnAutenticated(success);
                if (success)
                {
                    ShowLeaderboard(leaderborardId);
                }
            });
            return;
        }

        if (!string.IsNullOrEmpty(leaderborardId))
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderborardId);
        }

    }

    public static void ReportScore(int score, string leaderborardId)
    {
        // Scores are dropped, not queued, when the id is empty or no user is signed in.
        if (string.IsNullOrEmpty(leaderborardId))
            return;

        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, leaderborardId, (bool success) =>
            {
            });
        }
    }

}
