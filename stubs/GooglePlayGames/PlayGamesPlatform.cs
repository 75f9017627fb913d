// Stand-in for Google Play Games for Unity (GooglePlayGames.PlayGamesPlatform): sign-in
// succeeds, scores and achievement progress are logged and answered true, the leaderboard and
// achievements screens are logged.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance { get { return instance; } }

        public void Authenticate(Action<bool> callback)
        {
            UnityEngine.Debug.Log("[PlayGames] signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            UnityEngine.Debug.Log("[PlayGames] score " + score + " to leaderboard '" + board + "'");
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            UnityEngine.Debug.Log("[PlayGames] achievement " + achievementID + " at " + progress + "%");
            callback(true);
        }

        public void ShowLeaderboardUI(string lbId)
        {
            UnityEngine.Debug.Log("[PlayGames] leaderboard " + lbId + " shown");
        }

        public void ShowAchievementsUI()
        {
            UnityEngine.Debug.Log("[PlayGames] achievements shown");
        }
    }
}
