using System;
using System.Collections.Generic;

namespace Melsatra.SocialPlatformService.FacebookService
{
    /// <summary>
    /// Facebook sign-in, the player's save and leaderboard scores on the game's server, sharing,
    /// invites and purchase logging.
    /// </summary>
    public interface IFacebookService
    {
        bool IsLoggedIn { get; }

        /// <summary>
        /// How many invited friends have accepted, as of the last CheckInviteSuccess.
        /// </summary>
        int AcceptedInviteCount { get; }

        void Init(string appId, Action<bool> callback);

        void Login(Action<bool> callback);

        void Logout(Action<bool> callback);

        void SharePost(string link, Action<bool> callback);

        void InviteFriend(string title, string message, Action<bool> callback);

        void CheckInviteSuccess(Action callback);

        void ResetInviteData();

        void LogPurchase(float amount, Dictionary<string, object> parameters);

        /// <summary>
        /// Stores the player's save (a JSON object); the callback gets success and the server's
        /// update time (Unix seconds).
        /// </summary>
        void FBSave(string data, Action<bool, long> callback);

        /// <summary>
        /// The callback gets success, the update time (Unix seconds) and the saved JSON object
        /// (numbers as long), or null when nothing is saved.
        /// </summary>
        void FBGetSave(Action<bool, long, Dictionary<string, object>> callback);

        void SubmitScore(long score, int leaderboardId, Action<bool> callback);

        /// <summary>
        /// The callback gets success, the top list (from rank startRank, topCount rows), the list
        /// around the player (aroundCount rows) and the player's rank (0: not ranked).
        /// </summary>
        void GetRank(int leaderboardId, int startRank, int topCount, int aroundCount, Action<bool, List<FBRankInfo>, List<FBRankInfo>, int> callback);
    }
}
