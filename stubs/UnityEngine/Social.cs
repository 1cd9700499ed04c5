// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: a local user that keeps reported scores and achievement progress.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's ILocalUser extends IUserProfile and also offers friends, underage and more; this
    /// stub keeps only Authenticate and authenticated.
    /// </summary>
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    /// <summary>
    /// Unity's IAchievement also has percentCompleted, hidden, lastReportedDate and ReportProgress;
    /// this stub's interface exposes only id and completed.
    /// </summary>
    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser user = new LocalUser();
        private static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        private static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static ILocalUser localUser => user;

        // Keeps the best score per board. Needs an authenticated user, like Unity's local platform.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                callback?.Invoke(false);
                return;
            }
            if (!scores.TryGetValue(board, out long best) || score > best)
            {
                scores[board] = score;
            }
            callback?.Invoke(true);
        }

        // Keeps the highest progress reported per achievement.
        public static void ReportProgress(string achievementID, double progressValue, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                callback?.Invoke(false);
                return;
            }
            if (!progress.TryGetValue(achievementID, out double old) || progressValue > old)
            {
                progress[achievementID] = progressValue;
            }
            callback?.Invoke(true);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] list = user.authenticated
                ? progress.Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray()
                : new IAchievement[0];
            callback?.Invoke(list);
        }

        public static void ShowLeaderboardUI()
        {
            if (scores.Count == 0)
            {
                EngineHost.Print("[Social] leaderboard: no scores");
            }
            foreach (KeyValuePair<string, long> s in scores)
            {
                EngineHost.Print("[Social] leaderboard " + s.Key + ": " + s.Value);
            }
        }

        public static void ShowAchievementsUI()
        {
            if (progress.Count == 0)
            {
                EngineHost.Print("[Social] achievements: none");
            }
            foreach (KeyValuePair<string, double> p in progress)
            {
                EngineHost.Print("[Social] achievement " + p.Key + ": " + p.Value.ToString("0.##", CultureInfo.InvariantCulture) + "%");
            }
        }

        internal static void Reset()
        {
            user = new LocalUser();
            scores.Clear();
            progress.Clear();
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            // Succeeds at once.
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        private sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed => percentCompleted >= 100.0;
        }
    }
}
