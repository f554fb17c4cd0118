/*
 * Wraps the shared Facebook service for the game: sign-in, sharing, invites, purchase logging,
 * leaderboards and a cloud save of the player's progress. Two PlayerPrefs flags carry state across
 * launches. One records a past successful login so Init can sign in again automatically; the other
 * marks that a remote save was found and blocks SaveData while set. SaveData commits the user
 * service and packs a summary plus a full data snapshot into FBSaveDataInfo, which serializes to
 * JSON for the upload. GetData rebuilds an FBSaveDataInfo from the downloaded dictionary.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Melsatra;
using Melsatra.Data;
using Melsatra.SocialPlatformService;
using Melsatra.SocialPlatformService.FacebookService;
using UnityEngine;

namespace VELTEVEX.Services
{
    public class VeltevexFacebookService
    {
        private IFacebookService _facebookService;
        private const string FBHadLoginedKey = "FBHadLogined";
        private const string FBFoundSaveKey = "FBFindSave";
        /// <summary>
        /// The callback receives the init result, not the login result. When an automatic login
        /// runs, the callback fires only after that login finishes.
        /// </summary>
        public void Init(IFacebookService facebookService, Action<bool> cb)
        {
            this._facebookService = facebookService;
            this._facebookService.Init("veltevex", (successInit) => {
                if (successInit && this.IsFBHadLogined)
                {
                    this.Login((loginSuccess) => {
                        if (cb != null)
                        {
                            cb(successInit);
                        }
                    });
                }
                else
                {
                    if (cb != null)
                    {
                        cb(successInit);
                    }
                }
            });
        }

        private bool IsFBHadLogined
        {
            get
            {
                return PlayerPrefs.GetInt(FBHadLoginedKey, 0) > 0;
            }
            set
            {
                PlayerPrefs.SetInt(FBHadLoginedKey, value ? 1 : 0);
            }
        }

        /// <summary>
        /// Writes the same key as the IsFBHadLogined setter.
        /// </summary>
        private void SetHadLogined(bool login)
        {
            PlayerPrefs.SetInt(FBHadLoginedKey, login ? 1 : 0);
        }

        /// <summary>
        /// While this is true, SaveData refuses to upload and reports false.
        /// </summary>
        public bool IsFoundSave
        {
            get
            {
                return PlayerPrefs.GetInt(FBFoundSaveKey, 0) > 0;
            }
            set
            {
                PlayerPrefs.SetInt(FBFoundSaveKey, value ? 1 : 0);
            }
        }

        public void Login(Action<bool> cb)
        {
            if (this._facebookService != null)
            {
                // Stores the login result, so a failed login also clears the automatic sign-in
                // flag.
                this._facebookService.Login((success) => {
                    this.IsFBHadLogined = success;
                    if (cb != null)
                    {
                        cb(success);
                    }
                });
            }
            else
            {
                if (cb != null)
                {
                    cb(false);
                }
            }
        }

        /// <summary>
        /// Without an underlying service the share reports false at once; InviteFriend and Logout
        /// follow the same pattern.
        /// </summary>
        public void SharePost(string link, Action<bool> cb)
        {
            if (this._facebookService != null)
            {
                this._facebookService.SharePost(link, cb);
            }
            else
            {
                if (cb != null)
                {
                    cb(false);
                }
            }
        }

        public void InviteFriend(string title, string message, Action<bool> cb)
        {
            if (this._facebookService != null)
            {
                this._facebookService.InviteFriend(title, message, cb);
            }
            else
            {
                if (cb != null)
                {
                    cb(false);
                }
            }
        }

        public void Logout(Action<bool> cb)
        {
            if (this._facebookService != null)
            {
                // The automatic sign-in flag is cleared whatever the logout result is.
                this._facebookService.Logout((logouted) => {
                    this.IsFBHadLogined = false;
                    if (cb != null)
                    {
                        cb(logouted);
                    }
                });
            }
            else
            {
                if (cb != null)
                {
                    cb(false);
                }
            }
        }

        public void LogPurchase(float amount, Dictionary<string, object> param)
        {
            if (this._facebookService != null)
            {
                this._facebookService.LogPurchase(amount, param);
            }
        }

        public bool IsLoggedIn
        {
            get
            {
                return (this._facebookService != null) ? this._facebookService.IsLoggedIn : false;
            }
        }

        /// <summary>
        /// Resolved with TryResolve, so it can stay null when nothing is registered; SaveData
        /// checks for that.
        /// </summary>
        private IUserService _userService;
        public IUserService UserService
        {
            get
            {
                if (this._userService == null)
                {
                    SC.TryResolve(out this._userService);
                }
                return this._userService;
            }
        }

        public void SaveData(Action<bool> cb)
        {
            // Uploads only with a resolved user service, an active login and no found remote save.
            // Otherwise the callback gets false at once.
            if (this.UserService != null && this.IsLoggedIn && !this.IsFoundSave)
            {
                // Pending changes and PlayerPrefs are flushed first so persisted state is current
                // before the snapshot below is taken.
                this.UserService.CommitUnitOfWork();
                this.UserService.CommitDatabase();
                PlayerPrefs.Save();
                FBSaveDataInfo info = new FBSaveDataInfo();
                info.Coins = this.UserService.UserData.UserCoin;
                info.Gems = this.UserService.UserData.UserGem;
                info.Orbs = this.UserService.UserData.UserOrb;
                // Counts the towers whose IsOwned is set; for example, three owned out of ten
                // gives 3.
                info.OwnedTower = this.UserService.UserTowerDict.Values.Where(x => x.IsOwned).Count();
                info.Version = VELTEVEXApplicationDetails.CurrentDetails.ApplicationVersion;
                // Expects a GameObject named ProjectRoot in the scene that carries the ProjectRoot
                // component.
                MTDSQLiteDatabaseService db = GameObject.Find("ProjectRoot").GetComponent<ProjectRoot>().Database;
                // The database is closed and the user service's connection reset while the cloud
                // snapshot is built, then the database is reopened. The mail service is handed
                // db.Connection again after the reconnect.
                db.Disconnect();
                this.UserService.ResetConnection();
                info.Data = CommonCloud.GetCloudData(false);
                db.Connect();
                Melsatra.MailService.MailService.Instance.SetSQLiteConnection(db.Connection);
                // The updatedTime reported by the save is dropped; only success reaches the
                // callback.
                this._facebookService.FBSave(info.GetDataString(), (success, updatedTime) => {
                    if (cb != null)
                    {
                        cb(success);
                    }
                });
            }
            else
            {
                if (cb != null)
                {
                    cb(false);
                }
            }
        }

        public void GetData(Action<bool, FBSaveDataInfo> cb)
        {
            if (this.IsLoggedIn)
            {
                // On success, a null param means no stored save, and the callback gets true with a
                // null info. Otherwise the dictionary is imported and stamped with the server's
                // update time.
                this._facebookService.FBGetSave((success, updatedTime, param) => {
                    if (success)
                    {
                        FBSaveDataInfo info = null;
                        if (param != null)
                        {
                            info = new FBSaveDataInfo();
                            info.ImportData(param);
                            info.LastServerUpdatedTime = updatedTime;
                        }
                        if (cb != null)
                        {
                            cb(success, info);
                        }
                    }
                    else
                    {
                        if (cb != null)
                        {
                            cb(false, null);
                        }
                    }
                });
            }
            else
            {
                if (cb != null)
                {
                    cb(false, null);
                }
            }
        }

        public void SubmitScore(int leaderboardId, long score, Action<bool> cb = null)
        {
            if (this.IsLoggedIn)
            {
                this._facebookService.SubmitScore(score, leaderboardId, cb);
            }
            else
            {
                if(cb != null)
                {
                    cb(false);
                }
            }
        }

        public void GetRank(int leaderboardId, Action<bool, List<FBRankInfo>, List<FBRankInfo>, int> cb)
        {
            // Requests the ranking with the fixed arguments 1, 30 and 30, passed through
            // unchanged.
            this._facebookService.GetRank(leaderboardId, 1, 30, 30, cb);
        }

        private int _cheatInviteExtraCount = 0;

        /// <summary>
        /// With cheats enabled, this adds the extra count from CheatAddInviteExtraCount. That extra
        /// is held only in this instance's memory and starts at 0.
        /// </summary>
        public int AcceptedInviteCount
        {
            get
            {
                return (ApplicationDetails.CurrentDetails.EnableCheat) ? this._facebookService.AcceptedInviteCount + _cheatInviteExtraCount : this._facebookService.AcceptedInviteCount;
            }
        }

        /// <summary>
        /// When logged out the callback still runs at once, so callers can always continue from it.
        /// </summary>
        public void CheckInviteSuccess(Action cb = null)
        {
            if(this.IsLoggedIn)
            {
                this._facebookService.CheckInviteSuccess(cb);
            }
            else
            {
                if (cb != null)
                {
                    cb();
                }
            }
        }

        public void ResetInvite()
        {
            this._facebookService.ResetInviteData();
        }

        public void CheatAddInviteExtraCount()
        {
            _cheatInviteExtraCount++;
        }
    }

    /// <summary>
    /// Carrier for a cloud save: summary fields, the full Data snapshot, and LastServerUpdatedTime,
    /// which is set only on download and is not serialized.
    /// </summary>
    public class FBSaveDataInfo
    {
        public long Coins;
        public long Gems;
        public long Orbs;
        public int OwnedTower;
        public string Version;
        public Melsatra.iCloudService.iCloudStoreData Data;
        public long LastServerUpdatedTime;
        private const string CoinsKey = "coins";
        private const string GemsKey = "gems";
        private const string OrbsKey = "orbs";
        private const string OwnedTowerKey = "owned";
        private const string VersionKey = "version";
        private const string DataKey = "data";

        /// <summary>
        /// Serializes six keyed values to one JSON object; LastServerUpdatedTime is left out, and
        /// Data is dereferenced, so it must be set.
        /// </summary>
        public string GetDataString()
        {
            return Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object>()
            {
                {CoinsKey, Coins},
                {GemsKey, Gems},
                {OrbsKey, Orbs},
                {OwnedTowerKey, OwnedTower},
                {VersionKey, Version},
                {DataKey, Data.GetiCloudData()}
            });
        }

        /// <summary>
        /// Missing keys leave their fields untouched. Numbers are unboxed as long, the type
        /// MiniJSON produces for JSON integers, so the owned count is narrowed to int afterwards.
        /// Data is rebuilt from its string form.
        /// </summary>
        public void ImportData(Dictionary<string, object> param)
        {
            if(param.ContainsKey(CoinsKey))
            {
                this.Coins = (long)param[CoinsKey];
            }
            if(param.ContainsKey(GemsKey))
            {
                this.Gems = (long)param[GemsKey];
            }
            if(param.ContainsKey(OrbsKey))
            {
                this.Orbs = (long)param[OrbsKey];
            }
            if(param.ContainsKey(OwnedTowerKey))
            {
                var owned = (long)param[OwnedTowerKey];
                this.OwnedTower = (int)owned;
            }
            if(param.ContainsKey(VersionKey))
            {
                this.Version = (string)param[VersionKey];
            }
            if(param.ContainsKey(DataKey))
            {
                this.Data = new Melsatra.iCloudService.iCloudStoreData();
                this.Data.EncodeFromiCloudString((string)param[DataKey]);
            }
        }
    }
}
