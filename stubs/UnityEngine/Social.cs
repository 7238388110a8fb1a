// Stand-in for the Play Games services behind Unity's Social API (a sign-in service, not rebuilt):
// sign-in succeeds; reported achievements and scores are kept and printed; the two views print them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Sign-in and every report succeed here and call back with true before returning, while
        /// the real services can fail and pass false.
        /// </summary>
        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social: signed in");
                callback(true);
            }
        }

        private static readonly List<string> achievements = new List<string>();
        private static readonly List<string> scores = new List<string>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements.Add(achievementID);
            Debug.Log("Social: achievement " + achievementID + " " + progress + "%");
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores.Add(board + ": " + score);
            Debug.Log("Social: score " + score + " on " + board);
            callback(true);
        }

        public static void ShowAchievementsUI() { Debug.Log("Achievements: " + string.Join(", ", achievements)); }

        public static void ShowLeaderboardUI() { Debug.Log("Leaderboards: " + string.Join(", ", scores)); }

        internal static void Reset()
        {
            achievements.Clear();
            scores.Clear();
        }
    }
}
