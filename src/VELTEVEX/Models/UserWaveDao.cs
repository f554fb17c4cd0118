/*
 * Moves per-map wave progress records between business objects and db rows. It caches db instances
 * in a dictionary keyed by UserWaveId. GetAll replaces the cache with the loaded rows and Create
 * adds each new row. Map reuses a cached instance for a known id, so Save and Remove work on that
 * object. Unknown ids get a new db object that is never cached.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    using Business = Business;

    public static class UserWaveDao
    {
        /// <summary>
        /// Cache of db wave instances by UserWaveId, filled by GetAll and Create only.
        /// </summary>
        private static Dictionary<int, DB.UserWave> _dbObjectDictionary = new Dictionary<int, DB.UserWave>();

        private static DB.UserWave Map(Business.UserWave userWave)
        {
            // For example, after GetAll loads ids 10 and 11, mapping id 11 with CompleteCount 3
            // updates that cached instance, while id 20 gets a new instance.
            var dbObject = _dbObjectDictionary.ContainsKey(userWave.UserWaveId) ? _dbObjectDictionary[userWave.UserWaveId] : new DB.UserWave();

            dbObject.UserWaveId = userWave.UserWaveId;
            dbObject.MapId = userWave.MapId;
            dbObject.Wave = userWave.Wave;
            dbObject.CompleteCount = userWave.CompleteCount;
            dbObject.HeroEnemyCollectCount = userWave.HeroEnemyCollectCount;
            dbObject.SpecialEnemyCollectCount = userWave.SpecialEnemyCollectCount;

            return dbObject;
        }

        /// <summary>
        /// Returns a new business wave on each call, copying the six fields.
        /// </summary>
        private static Business.UserWave Map(DB.UserWave userWave)
        {
            return new Business.UserWave
            {
                UserWaveId = userWave.UserWaveId,
                MapId = userWave.MapId,
                Wave = userWave.Wave,
                CompleteCount = userWave.CompleteCount,
                HeroEnemyCollectCount = userWave.HeroEnemyCollectCount,
                SpecialEnemyCollectCount = userWave.SpecialEnemyCollectCount
            };
        }

        /// <summary>
        /// Get All UserWave
        /// </summary>
        public static IEnumerable<Business.UserWave> GetAll()
        {
            var userWaves = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserWave>().ToList();
            // Throws ArgumentException if two rows share a UserWaveId.
            _dbObjectDictionary = userWaves.ToDictionary(x => x.UserWaveId);
            
            // Lazy Select: each enumeration produces new business waves.
            return userWaves.Select(Map);
        }

        /// <summary>
        /// Create new UserWave, if success than set
        /// business object param UserWaveId
        /// </summary>
        /// <param name="userWave">UserWave business object.</param>
        public static void Create(this Business.UserWave userWave)
        {
            var dbObject = Map(userWave);
            dbObject.Create();
            // Add throws ArgumentException if this id is already cached.
            _dbObjectDictionary.Add(dbObject.UserWaveId, dbObject);
            // Copies the id back so the business wave matches the created row.
            userWave.UserWaveId = dbObject.UserWaveId;
        }

        /// <summary>
        /// Save UserWave.
        /// </summary>
        /// <param name="userWave">UserWave business object.</param>
        public static void Save(this Business.UserWave userWave)
        {
            Map(userWave).Save();
        }

        /// <summary>
        /// Delete UserWave.
        /// </summary>
        /// <param name="userWave">UserWave business object.</param>
        public static void Remove(this Business.UserWave userWave)
        {
            // The cached entry stays in the dictionary after the db removal.
            Map(userWave).Remove();
        }
    }
}
