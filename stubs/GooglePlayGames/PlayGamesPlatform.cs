// Stand-in for Google Play Games: a local player signs in; reported scores and progress are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        public static Dictionary<string, long> reportedScores = new Dictionary<string, long>();
        public static Dictionary<string, double> reportedProgress = new Dictionary<string, double>();

        private readonly LocalUser user = new LocalUser();

        public static PlayGamesPlatform Activate()
        {
            PlayGamesPlatform platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public ILocalUser localUser
        {
            get
            {
                return user;
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (board != null)
            {
                reportedScores[board] = score;
            }
            callback(board != null);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (achievementID != null)
            {
                reportedProgress[achievementID] = progress;
            }
            callback(achievementID != null);
        }

        public void ShowLeaderboardUI()
        {
            // Only prints a line; no leaderboard screen opens, unlike Play Games.
            Console.WriteLine("Google Play Games: leaderboards UI");
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                // Sign-in always succeeds at once with no account, whereas Play Games may fail or
                // ask the user.
                authenticated = true;
                callback(true);
            }
        }
    }
}
