// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: a local user that keeps reported scores and achievement progress.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState
    {
        Online,
        OnlineAndAway,
        OnlineAndBusy,
        Offline,
        Playing
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IAchievement
    {
        void ReportProgress(Action<bool> callback);
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        bool hidden { get; }
        DateTime lastReportedDate { get; }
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

        public static IAchievement CreateAchievement() => new Achievement();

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
            public string userName => "Player";
            public string id => "local-player";
            public bool isFriend => false;
            public UserState state => UserState.Online;
            public Texture2D image => null;
            public IUserProfile[] friends => new IUserProfile[0];
            public bool authenticated { get; private set; }
            public bool underage => false;

            // Succeeds at once.
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }

            public void LoadFriends(Action<bool> callback) => callback?.Invoke(authenticated);
        }

        private sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed => percentCompleted >= 100.0;
            public bool hidden => false;
            public DateTime lastReportedDate => DateTime.Now;

            public void ReportProgress(Action<bool> callback) => Social.ReportProgress(id, percentCompleted, callback);
        }
    }
}
