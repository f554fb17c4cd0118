/*
 * Signs the player in to the platform's social service through Unity's Social API, then offers
 * achievement and leaderboard calls. Init starts authentication and stores a callback that
 * ProcessAuthentication fires once with the result. The outcome is also stored in PlayerPrefs, so
 * CanInitAtBegin can decide on the next launch whether to sign in automatically.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace VELTEVEX.Services
{
    public class SocialService
    {
        public bool Inited = false;
        private Action<bool> _initCB;
        private const string isInitedKey = "is_inited_social";

        /// <summary>
        /// If the player is already signed in, the callback fires at once with true and no
        /// authentication starts. Otherwise only the latest callback is kept, so a second call made
        /// before the first finishes replaces the earlier callback.
        /// </summary>
        public void Init(Action<bool> cb = null)
        {

            Debug.Log("attempt to log in game center/play services");
            if (Inited)
            {
                if (cb != null)
                {
                    cb(true);
                }
                return;
            }
            this._initCB = cb;
            Social.localUser.Authenticate(ProcessAuthentication);
        }

        //handles the callback from the Unity call to authenticate
        public void ProcessAuthentication(bool success)
        {
            // Achievements are loaded only after a successful sign-in, and their count is just
            // logged in ProcessLoadedAchievements.
            if (success)
            {
                Debug.Log("Authenticated, checking achievements");
                Inited = true;
                PlayerPrefs.SetInt(isInitedKey, 1);
                // Request loaded achievements, and register a callback for processing them
                Social.LoadAchievements(ProcessLoadedAchievements);
            }
            else
            {
                PlayerPrefs.SetInt(isInitedKey, 0);
                Debug.Log("Failed to authenticate");
            }

            if (this._initCB != null)
            {
                // The field is cleared before the call so the callback runs once, and a callback
                // that calls Init again can register a fresh one.
                var initCB = this._initCB;
                this._initCB = null;
                initCB(success);
            }

        }

        // This function gets called when the LoadAchievement call completes
        public void ProcessLoadedAchievements(IAchievement[] achievements)
        {
            if (achievements.Length == 0)
            {
                Debug.Log("Error: no achievements found");
            }
            else
                Debug.Log("Got " + achievements.Length + " achievements");
        }

        public void ShowAchievements()
        {
            Social.ShowAchievementsUI();
        }

        public void ReportAchievementProgress(string achievementId, float value)
        {
            // Only exceptions thrown synchronously by ReportProgress are caught here; the
            // asynchronous result is only logged.
            try
            {
                // report progress
                Social.ReportProgress(achievementId, value, (bool result) =>
                    {
                        if (result)
                        {
                            Debug.Log("Successfully reported achievement progress for " + achievementId);
                        }
                        else
                        {
                            Debug.Log("Failed to report achievement " + achievementId);
                        }
                    });	
            }
            catch (System.Exception ex)
            {
                Debug.Log("exception: " + ex.Message);
            }
        }

        public void ShowLeaderBoard()
        {
            Social.ShowLeaderboardUI();
        }

        public void ReportLeaderBoardScore(string leaderboardId, long score)
        {
            Social.ReportScore(score, leaderboardId, CheckHighScore);
        }

        public void CheckHighScore(bool result)
        {
            if (result)
            {
                Debug.Log("score submission successful");
            }
            else
            {
                Debug.Log("score submission failed");
            }
        }

        /// <summary>
        /// Clears both the in-memory flag and the stored flag so the next launch does not sign in
        /// automatically. The sign-out call goes to Play Games directly.
        /// </summary>
        public void SignOut()
        {
            this.Inited = false;
            PlayerPrefs.SetInt(isInitedKey, 0);
            PlayGamesPlatform.Instance.SignOut();
        }

        /// <summary>
        /// True only when the stored flag exists and is positive, that is, when the last
        /// authentication attempt succeeded and no sign-out followed.
        /// </summary>
        public bool CanInitAtBegin()
        {
            return PlayerPrefs.HasKey(isInitedKey) && PlayerPrefs.GetInt(isInitedKey) > 0;
        }
    }
}
