/*
 * Moves player tower records between business objects and db rows, caching db instances in a
 * dictionary keyed by TowerId. GetAll rebuilds that cache from the table, Create adds to it and
 * Remove deletes from it. Map reuses the cached instance for a known TowerId, so writes act on the
 * object that was loaded or created. This is one of only two classes here whose Remove also clears
 * the cache entry.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    using Business = Business;

    public static class UserTowerDao
    {
        /// <summary>
        /// Cache of db tower instances by TowerId; GetAll replaces it, while Create and Remove edit
        /// it.
        /// </summary>
        private static Dictionary<int, DB.UserTower> _dbObjectDictionary = new Dictionary<int, DB.UserTower>();

        private static DB.UserTower Map(Business.UserTower userTower)
        {
            // Keyed by TowerId: a cached tower is updated in place with all seven fields, and an
            // unknown TowerId gets a new, uncached instance.
            var dbObject = _dbObjectDictionary.ContainsKey(userTower.TowerId) ? _dbObjectDictionary[userTower.TowerId] : new DB.UserTower();

            dbObject.TowerId = userTower.TowerId;
            dbObject.Level = userTower.Level;
            dbObject.GachaLevel = userTower.GachaLevel;
            dbObject.PieceCount = userTower.PieceCount;
            dbObject.IsNew = userTower.IsNew;
            dbObject.UltraCurrency = userTower.UltraCurrency;
            dbObject.ExtraLevel = userTower.ExtraLevel;

            return dbObject;
        }

        /// <summary>
        /// Returns a new business tower on each call, copying the seven fields.
        /// </summary>
        private static Business.UserTower Map(DB.UserTower userTower)
        {
            return new Business.UserTower
            {
                TowerId = userTower.TowerId,
                Level = userTower.Level,
                GachaLevel = userTower.GachaLevel,
                PieceCount = userTower.PieceCount,
                IsNew = userTower.IsNew,
                UltraCurrency = userTower.UltraCurrency,
                ExtraLevel = userTower.ExtraLevel
            };
        }

        /// <summary>
        /// Get All UserTower
        /// </summary>
        public static IEnumerable<Business.UserTower> GetAll()
        {
            var userTowers = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserTower>().ToList();
            // Throws ArgumentException if two rows share a TowerId.
            _dbObjectDictionary = userTowers.ToDictionary(x => x.TowerId);
            
            // Lazy Select: each enumeration maps the rows again into new business objects.
            return userTowers.Select(Map);
        }

        /// <summary>
        /// Create new UserTower, if success than set
        /// business object param TowerId
        /// </summary>
        /// <param name="userTower">UserTower business object.</param>
        public static void Create(this Business.UserTower userTower)
        {
            var dbObject = Map(userTower);
            dbObject.Create();
            // Add throws ArgumentException if this TowerId is already cached.
            _dbObjectDictionary.Add(dbObject.TowerId, dbObject);
            // Copies the TowerId back so the business object matches the created row.
            userTower.TowerId = dbObject.TowerId;
        }

        /// <summary>
        /// Save UserTower.
        /// </summary>
        /// <param name="userTower">UserTower business object.</param>
        public static void Save(this Business.UserTower userTower)
        {
            Map(userTower).Save();
        }

        /// <summary>
        /// Delete UserTower.
        /// </summary>
        /// <param name="userTower">UserTower business object.</param>
        public static void Remove(this Business.UserTower userTower)
        {
            Map(userTower).Remove();
            // Runs after the db removal so the cache matches the table; a TowerId missing from the
            // cache is ignored, because Dictionary.Remove just returns false.
            _dbObjectDictionary.Remove(userTower.TowerId);
        }
    }
}
