/*
 * Moves user stats between Business.UserStats objects and DB.UserStats rows read through the
 * shared data connection. Unlike the other user data classes, it keeps a single cached db object
 * rather than a dictionary. GetAll loads every row and caches the first one. Create, Save and
 * Remove all pass through Map, which copies every business field onto that one cached instance,
 * building it if none exists, before the db-side call runs. As a result, every write acts on the
 * same db instance whatever UserStatsId the business object carries.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    using Business = Business;

    public static class UserStatsDao
    {
        /// <summary>
        /// The single cached db row used by every write; it stays null until GetAll finds a row,
        /// Create runs or Map first needs an instance.
        /// </summary>
        private static DB.UserStats _dbObject;

        /// <summary>
        /// Copies all fourteen fields onto the cached instance, so every call returns that same
        /// object; for example, saving business objects with ids 1 and then 2 writes through one
        /// instance that ends up holding id 2's values.
        /// </summary>
        private static DB.UserStats Map(Business.UserStats userStats)
        {
            if(_dbObject == null)
            {
                _dbObject = new DB.UserStats();
            }

            _dbObject.UserStatsId = userStats.UserStatsId;
            _dbObject.UsedCheat = userStats.UsedCheat;
            _dbObject.EnabledGameSpeed = userStats.EnabledGameSpeed;
            _dbObject.RetryCount = userStats.RetryCount;
            _dbObject.OrbEarnCount = userStats.OrbEarnCount;
            _dbObject.OrbUseCount = userStats.OrbUseCount;
            _dbObject.OrbGachaCount = userStats.OrbGachaCount;
            _dbObject.OrbGachaRareCount = userStats.OrbGachaRareCount;
            _dbObject.GemGachaEpicCount = userStats.GemGachaEpicCount;
            _dbObject.EnemyKillCount = userStats.EnemyKillCount;
            _dbObject.EarnFBLoginGem = userStats.EarnFBLoginGem;
            _dbObject.ShareFBCount = userStats.ShareFBCount;
            _dbObject.LogIapAB = userStats.LogIapAB;
            _dbObject.SellerBundleShow = userStats.SellerBundleShow;

            return _dbObject;
        }

        /// <summary>
        /// Builds a new business object on each call, so callers never hold the cached db instance
        /// itself.
        /// </summary>
        private static Business.UserStats Map(DB.UserStats userStats)
        {
            return new Business.UserStats
            {
                UserStatsId = userStats.UserStatsId,
                UsedCheat = userStats.UsedCheat,
                EnabledGameSpeed = userStats.EnabledGameSpeed,
                RetryCount = userStats.RetryCount,
                OrbEarnCount = userStats.OrbEarnCount,
                OrbUseCount = userStats.OrbUseCount,
                OrbGachaCount = userStats.OrbGachaCount,
                OrbGachaRareCount = userStats.OrbGachaRareCount,
                GemGachaEpicCount = userStats.GemGachaEpicCount,
                EnemyKillCount = userStats.EnemyKillCount,
                EarnFBLoginGem = userStats.EarnFBLoginGem,
                ShareFBCount = userStats.ShareFBCount,
                LogIapAB = userStats.LogIapAB,
                SellerBundleShow = userStats.SellerBundleShow
            };
        }

        /// <summary>
        /// Get All UserStats
        /// </summary>
        public static IEnumerable<Business.UserStats> GetAll()
        {
            // ToList runs the table query once here, so the cache and the returned sequence both
            // come from the same snapshot.
            var userStatss = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserStats>().ToList();
            // An empty table leaves the cache null, so the next Map builds a fresh db object; when
            // there are several rows, only the first becomes the cache.
            _dbObject = userStatss.FirstOrDefault();
            
            // Select is lazy: each enumeration of the result runs Map again and yields new
            // business objects rather than shared ones.
            return userStatss.Select(Map);
        }

        /// <summary>
        /// Create new UserStats, if success than set
        /// business object param UserStatsId
        /// </summary>
        /// <param name="userStats">UserStats business object.</param>
        public static void Create(this Business.UserStats userStats)
        {
            var dbObject = Map(userStats);
            dbObject.Create();
            _dbObject = dbObject;
            // Copies the db object's id back after Create so the caller's object matches the
            // stored row.
            userStats.UserStatsId = dbObject.UserStatsId;
        }

        /// <summary>
        /// Save UserStats.
        /// </summary>
        /// <param name="userStats">UserStats business object.</param>
        public static void Save(this Business.UserStats userStats)
        {
            // Save writes through the shared cached instance after Map has overwritten all of its
            // fields.
            Map(userStats).Save();
        }

        /// <summary>
        /// Delete UserStats.
        /// </summary>
        /// <param name="userStats">UserStats business object.</param>
        public static void Remove(this Business.UserStats userStats)
        {
            // Removal also goes through the cached instance, and that instance remains cached
            // afterwards.
            Map(userStats).Remove();
        }
    }
}
