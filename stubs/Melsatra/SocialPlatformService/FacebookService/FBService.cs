// Stand-in for the maker's Facebook service (Melsatra.SocialPlatformService.FacebookService), which signs in with Facebook and keeps the player's save and scores on the game's server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Melsatra.SocialPlatformService.FacebookService
{
    /// <summary>
    /// Init, login, logout, sharing and invites always succeed. The server is the file
    /// facebook.json in persistentDataPath: the save, its time, the best score of each leaderboard
    /// and the number of accepted invites (the only way to change it is to edit the file). The
    /// leaderboards hold the player alone.
    /// </summary>
    public class FBService : IFacebookService
    {
        private class ServerData
        {
            public string Save { get; set; }
            public long SaveTime { get; set; }
            public Dictionary<int, long> Scores { get; set; }
            public int AcceptedInviteCount { get; set; }
        }

        private bool _IsLoggedIn;

        public bool IsLoggedIn
        {
            get { return _IsLoggedIn; }
        }

        public int AcceptedInviteCount
        {
            get { return Read().AcceptedInviteCount; }
        }

        private string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "facebook.json"); }
        }

        private ServerData Read()
        {
            ServerData data = File.Exists(FilePath) ? JsonSerializer.Deserialize<ServerData>(File.ReadAllText(FilePath)) : new ServerData();
            if (data.Scores == null)
            {
                data.Scores = new Dictionary<int, long>();
            }
            return data;
        }

        private void Write(ServerData data)
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
        }

        private static void Answer(Action<bool> callback, bool success)
        {
            if (callback != null)
            {
                callback(success);
            }
        }

        public void Init(string appId, Action<bool> callback)
        {
            Answer(callback, true);
        }

        public void Login(Action<bool> callback)
        {
            _IsLoggedIn = true;
            Answer(callback, true);
        }

        public void Logout(Action<bool> callback)
        {
            _IsLoggedIn = false;
            Answer(callback, true);
        }

        public void SharePost(string link, Action<bool> callback)
        {
            Debug.Log("Facebook: shared " + link);
            Answer(callback, true);
        }

        public void InviteFriend(string title, string message, Action<bool> callback)
        {
            Debug.Log("Facebook: invited friends: " + title);
            Answer(callback, true);
        }

        public void CheckInviteSuccess(Action callback)
        {
            if (callback != null)
            {
                callback();
            }
        }

        public void ResetInviteData()
        {
            ServerData data = Read();
            data.AcceptedInviteCount = 0;
            Write(data);
        }

        public void LogPurchase(float amount, Dictionary<string, object> parameters)
        {
            Debug.Log("Facebook: purchase of " + amount);
        }

        public void FBSave(string data, Action<bool, long> callback)
        {
            ServerData server = Read();
            server.Save = data;
            server.SaveTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Write(server);
            if (callback != null)
            {
                callback(true, server.SaveTime);
            }
        }

        public void FBGetSave(Action<bool, long, Dictionary<string, object>> callback)
        {
            ServerData server = Read();
            Dictionary<string, object> save = null;
            if (server.Save != null)
            {
                save = new Dictionary<string, object>();
                foreach (JsonProperty property in JsonDocument.Parse(server.Save).RootElement.EnumerateObject())
                {
                    save[property.Name] = ToObject(property.Value);
                }
            }
            if (callback != null)
            {
                callback(true, server.SaveTime, save);
            }
        }

        // Whole numbers as long, as the Facebook SDK's JSON reader gives them.
        private static object ToObject(JsonElement value)
        {
            long number;
            switch (value.ValueKind)
            {
                case JsonValueKind.String:
                    return value.GetString();
                case JsonValueKind.Number:
                    return value.TryGetInt64(out number) ? (object)number : value.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return value.GetBoolean();
                case JsonValueKind.Null:
                    return null;
                default:
                    return value.GetRawText();
            }
        }

        /// <summary>
        /// Keeps the best score of each leaderboard.
        /// </summary>
        public void SubmitScore(long score, int leaderboardId, Action<bool> callback)
        {
            ServerData data = Read();
            long best;
            if (!data.Scores.TryGetValue(leaderboardId, out best) || score > best)
            {
                data.Scores[leaderboardId] = score;
                Write(data);
            }
            Answer(callback, true);
        }

        public void GetRank(int leaderboardId, int startRank, int topCount, int aroundCount, Action<bool, List<FBRankInfo>, List<FBRankInfo>, int> callback)
        {
            List<FBRankInfo> list = new List<FBRankInfo>();
            long score;
            if (Read().Scores.TryGetValue(leaderboardId, out score))
            {
                string picture = new Uri(Path.Combine(Application.persistentDataPath, "profile.png")).AbsoluteUri;
                list.Add(new FBRankInfo() { Rank = 1, Name = "Player", Score = score, ProfileUrl = picture });
            }
            if (callback != null)
            {
                callback(true, list, new List<FBRankInfo>(list), list.Count > 0 ? 1 : 0);
            }
        }
    }
}
