// Stand-in for Unity's engine (UnityEngine.SocialPlatforms): the Game Center / Google Play sign-in;
// no network: sign-in succeeds, scores and achievement progress are kept in social.json in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            /// <summary>
            /// The callback runs at once, before Authenticate returns. On a device, the result
            /// arrives later from the platform.
            /// </summary>
            public void Authenticate(Action<bool> callback) { callback(true); }
        }

        private sealed class Achievement : IAchievement
        {
            public string id;
            public double percentCompleted;
        }

        // What the service keeps: best score per leaderboard, progress per achievement.
        private sealed class Record
        {
            public Dictionary<string, long> Scores { get; set; } = new Dictionary<string, long>();
            public Dictionary<string, double> Achievements { get; set; } = new Dictionary<string, double>();
        }

        private static readonly ILocalUser _LocalUser = new LocalUser();

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "social.json"); } }

        private static Record Load()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Record>(File.ReadAllText(FilePath)) : new Record();
        }

        private static void Save(Record record) { File.WriteAllText(FilePath, JsonSerializer.Serialize(record)); }

        public static ILocalUser localUser { get { return _LocalUser; } }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(Load().Achievements.Select(a => (IAchievement)new Achievement { id = a.Key, percentCompleted = a.Value }).ToArray());
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Record record = Load();
            record.Achievements[achievementID] = progress;
            Save(record);
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Record record = Load();
            long best;
            if (!record.Scores.TryGetValue(board, out best) || score > best)
            {
                record.Scores[board] = score;
            }
            Save(record);
            callback(true);
        }

        /// <summary>
        /// Only writes a log line; on a device, Unity's Social opens the platform's own
        /// achievements view.
        /// </summary>
        public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }

        public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }
    }
}
