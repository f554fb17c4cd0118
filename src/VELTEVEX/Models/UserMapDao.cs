/*
 * Converts business UserMap objects to and from database rows, caching row objects in a static
 * dictionary keyed by MapId. GetAll rebuilds the cache. Each write maps onto the cached row object
 * for the MapId, or onto a new one, and then persists through it. Remove also drops the cache
 * entry.
 */
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Models.DB;
using BUserMap = VELTEVEX.Business.UserMap;

namespace VELTEVEX.Models
{
    public static class UserMapDao
    {
        private static System.Collections.Generic.Dictionary<int, UserMap> _dbObjectDictionary = new System.Collections.Generic.Dictionary<int, UserMap>();

        private static UserMap Map(BUserMap userMap)
        {
            // A known MapId reuses the cached row, whose WaveRecord, CompleteCount, Rewarded and
            // Played are overwritten. An unknown MapId gets a new row.
            var dbUserMap = _dbObjectDictionary.ContainsKey(userMap.MapId)? _dbObjectDictionary[userMap.MapId]: new UserMap();
            dbUserMap.MapId = userMap.MapId;
            dbUserMap.WaveRecord = userMap.WaveRecord;
            dbUserMap.CompleteCount = userMap.CompleteCount;
            dbUserMap.Rewarded = userMap.Rewarded;
            dbUserMap.Played = userMap.Played;
            return dbUserMap;
        }

        private static BUserMap Map(UserMap userMap)
        {
            return new BUserMap() {
                MapId = userMap.MapId,
                WaveRecord = userMap.WaveRecord,
                CompleteCount = userMap.CompleteCount,
                Rewarded = userMap.Rewarded,
                Played = userMap.Played,
            };
        }

        public static System.Collections.Generic.IEnumerable<BUserMap> GetAll()
        {
            var dbUserMaps = IDataAccessObjectExtensionMethods.Connection.Table<UserMap>().ToList();
            // Replaces the cache. Two rows with one MapId make ToDictionary throw.
            _dbObjectDictionary = dbUserMaps.ToDictionary(x => x.MapId);
            return dbUserMaps.Select(Map);
        }

        public static void Create(this BUserMap userMap)
        {
            var dbUserMap = Map(userMap);
            dbUserMap.Create();
            // Add throws if this MapId is already cached.
            _dbObjectDictionary.Add(dbUserMap.MapId, dbUserMap);
            // Copies the row's MapId back after Create.
            userMap.MapId = dbUserMap.MapId;
        }

        public static void Save(this BUserMap userMap)
        {
            Map(userMap).Save();
        }

        public static void Remove(this BUserMap userMap)
        {
            Map(userMap).Remove();
            // Clearing the entry lets a later Create for this MapId succeed.
            _dbObjectDictionary.Remove(userMap.MapId);
        }
    }
}
