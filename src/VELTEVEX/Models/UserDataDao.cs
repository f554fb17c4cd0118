/*
 * Converts the player-data record between its business form and its database row. Instead of a
 * dictionary, it caches a single row object: GetAll keeps the first loaded row, and Map, Create,
 * Save and Remove all work through that one instance. Every field, UserId included, is copied on
 * each mapping, so the cached object holds the values of the last business object mapped.
 */
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Models.DB;
using BUserData = VELTEVEX.Business.UserData;

namespace VELTEVEX.Models
{
    public static class UserDataDao
    {
        /// <summary>
        /// Null until GetAll finds a row or Map creates one. GetAll sets it back to null when the
        /// table is empty.
        /// </summary>
        private static UserData _dbObject;

        private static UserData Map(BUserData userData)
        {
            // Creates the row object on demand, for example when Create runs after GetAll found no
            // rows.
            if (_dbObject == null)
            {
                _dbObject = new UserData();
            }
            // Overwrites the cached object field by field without comparing UserId, so business
            // objects with different ids all write into this one instance.
            _dbObject.UserId = userData.UserId;
            _dbObject.CurrentMapId = userData.CurrentMapId;
            _dbObject.UserCoin = userData.UserCoin;
            _dbObject.UserGem = userData.UserGem;
            _dbObject.UserOrb = userData.UserOrb;
            _dbObject.UserPowerStone = userData.UserPowerStone;
            _dbObject.CurrentWave = userData.CurrentWave;
            _dbObject.ActionType = userData.ActionType;
            _dbObject.NextBonusmanWave = userData.NextBonusmanWave;
            _dbObject.RetryCount = userData.RetryCount;
            _dbObject.FreeRetryRemainTime = userData.FreeRetryRemainTime;
            _dbObject.Inited = userData.Inited;
            _dbObject.LaunchTime = userData.LaunchTime;
            _dbObject.LaunchVersion = userData.LaunchVersion;
            _dbObject.GameTime = userData.GameTime;
            _dbObject.SignOutTime = userData.SignOutTime;
            _dbObject.LastFBShare = userData.LastFBShare;
            _dbObject.ElementNormalMaxDamage = userData.ElementNormalMaxDamage;
            _dbObject.ElementHardMaxDamage = userData.ElementHardMaxDamage;
            _dbObject.TotalDamage = userData.TotalDamage;
            _dbObject.InviteRewardCount = userData.InviteRewardCount;
            return _dbObject;
        }

        private static BUserData Map(UserData userData)
        {
            return new BUserData() {
                UserId = userData.UserId,
                CurrentMapId = userData.CurrentMapId,
                UserCoin = userData.UserCoin,
                UserGem = userData.UserGem,
                UserOrb = userData.UserOrb,
                UserPowerStone = userData.UserPowerStone,
                CurrentWave = userData.CurrentWave,
                ActionType = userData.ActionType,
                NextBonusmanWave = userData.NextBonusmanWave,
                RetryCount = userData.RetryCount,
                FreeRetryRemainTime = userData.FreeRetryRemainTime,
                Inited = userData.Inited,
                LaunchTime = userData.LaunchTime,
                LaunchVersion = userData.LaunchVersion,
                GameTime = userData.GameTime,
                SignOutTime = userData.SignOutTime,
                LastFBShare = userData.LastFBShare,
                ElementNormalMaxDamage = userData.ElementNormalMaxDamage,
                ElementHardMaxDamage = userData.ElementHardMaxDamage,
                TotalDamage = userData.TotalDamage,
                InviteRewardCount = userData.InviteRewardCount,
            };
        }

        public static System.Collections.Generic.IEnumerable<BUserData> GetAll()
        {
            var dbUserDatas = IDataAccessObjectExtensionMethods.Connection.Table<UserData>().ToList();
            // FirstOrDefault gives null for an empty table, which leaves Map to create the object
            // later. Every row is still returned below, but only the first is cached.
            _dbObject = dbUserDatas.FirstOrDefault();
            // Select is deferred, so each enumeration builds new business objects.
            return dbUserDatas.Select(Map);
        }

        public static void Create(this BUserData userData)
        {
            var dbUserData = Map(userData);
            dbUserData.Create();
            // dbUserData is the instance that Map stored in _dbObject, so the cache stays on the
            // row that was just created.
            _dbObject = dbUserData;
            // Copies back the id the row holds after its Create call.
            userData.UserId = dbUserData.UserId;
        }

        public static void Save(this BUserData userData)
        {
            Map(userData).Save();
        }

        public static void Remove(this BUserData userData)
        {
            Map(userData).Remove();
        }
    }
}
