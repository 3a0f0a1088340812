// Stand-in for the Google Play Games plug-in and Unity's Social API: sign-in succeeds, the leaderboard and
// reported scores are printed.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static void Activate() => Debug.Log("[PlayGames] activated");
    }
}

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("[Social] signed in");
            callback(true);
        }
    }

    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static void ShowLeaderboardUI() => Debug.Log("[Social] leaderboard shown");
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("[Social] score " + score + " reported to " + board);
            callback(true);
        }
    }
}
