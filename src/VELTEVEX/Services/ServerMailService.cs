/*
 * A thin wrapper over the shared MailService singleton for in-game mail, plus the game's own mail
 * reward type names.
 */
using System;
using System.Collections.Generic;
using Melsatra;
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.MailService;

namespace VELTEVEX.Services
{
	/// <summary>
	/// Extends the library's reward type constants with the game's reward kinds as string keys.
	/// </summary>
	public class VeltevexMailRewardType : MailRewardType {
		public const string RewardTower = "tower";
		public const string RewardDoubleSpeed = "double_speed";
		public const string RewardPowerStone = "power_stone";
	}

    public class ServerMailService
    {
        private IUserService _UserService;

        public IUserService UserService
        {
            get
            {
                if (this._UserService == null)
                {
                    this._UserService = SC.Resolve<IUserService>();
                }
                return this._UserService;
            }
        }

        /// <summary>
        /// Hands the singleton the open SQLite connection, the device's unique identifier and the
        /// game's app key; the last argument is passed as null.
        /// </summary>
        public void Init(SQLiteConnection connection)
        {
            MailService.Instance.Init(connection, SystemInfo.deviceUniqueIdentifier, "veltevex", null);
        }

        public void GetMailList(Action<List<MailInfo>> callback, bool forceUpdate = false)
        {
            MailService.Instance.GetMailList(callback, forceUpdate);
        }

        public void RemoveMail(int mailId, Action<MailInfo> callback)
        {
			MailService.Instance.RemoveMail(mailId, callback);
        }
    }
}
