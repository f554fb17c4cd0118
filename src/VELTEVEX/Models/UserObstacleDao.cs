/*
 * Converts business UserObstacle objects to and from database rows, keeping loaded row objects in
 * a static dictionary keyed by UserObstacleId. GetAll fills the cache. Create, Save and Remove map
 * onto the cached row for that id, or onto a new one, then call the row's own method. Slot and
 * Health are the only values copied besides the id.
 */
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Models.DB;
using BUserObstacle = VELTEVEX.Business.UserObstacle;

namespace VELTEVEX.Models
{
    public static class UserObstacleDao
    {
        private static System.Collections.Generic.Dictionary<int, UserObstacle> _dbObjectDictionary = new System.Collections.Generic.Dictionary<int, UserObstacle>();

        private static UserObstacle Map(BUserObstacle userObstacle)
        {
            // Reusing the cached instance for a known UserObstacleId means Save updates the loaded
            // row object instead of a copy.
            var dbUserObstacle = _dbObjectDictionary.ContainsKey(userObstacle.UserObstacleId)? _dbObjectDictionary[userObstacle.UserObstacleId]: new UserObstacle();
            dbUserObstacle.UserObstacleId = userObstacle.UserObstacleId;
            dbUserObstacle.Slot = userObstacle.Slot;
            dbUserObstacle.Health = userObstacle.Health;
            return dbUserObstacle;
        }

        private static BUserObstacle Map(UserObstacle userObstacle)
        {
            return new BUserObstacle() {
                UserObstacleId = userObstacle.UserObstacleId,
                Slot = userObstacle.Slot,
                Health = userObstacle.Health
            };
        }

        public static System.Collections.Generic.IEnumerable<BUserObstacle> GetAll()
        {
            var dbUserObstacles = IDataAccessObjectExtensionMethods.Connection.Table<UserObstacle>().ToList();
            // Replaces the cache. A duplicate UserObstacleId makes ToDictionary throw.
            _dbObjectDictionary = dbUserObstacles.ToDictionary(x => x.UserObstacleId);
            return dbUserObstacles.Select(Map);
        }

        public static void Create(this BUserObstacle userObstacle)
        {
            var dbUserObstacle = Map(userObstacle);
            dbUserObstacle.Create();
            // The key is the id after the row's Create call, and Add throws if it is already
            // cached.
            _dbObjectDictionary.Add(dbUserObstacle.UserObstacleId, dbUserObstacle);
            // Writes the id back so later Save and Remove calls reach this cached row.
            userObstacle.UserObstacleId = dbUserObstacle.UserObstacleId;
        }

        public static void Save(this BUserObstacle userObstacle)
        {
            Map(userObstacle).Save();
        }

        public static void Remove(this BUserObstacle userObstacle)
        {
            Map(userObstacle).Remove();
        }
    }
}
