/*
 * Converts business UserEnemy objects to and from database rows, caching row objects in a static
 * dictionary keyed by EnemyId. GetAll reloads the cache. Create, Save and Remove map onto the
 * cached row for that EnemyId, or onto a new one. Remove also drops the cache entry.
 */
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Models.DB;
using BUserEnemy = VELTEVEX.Business.UserEnemy;

namespace VELTEVEX.Models
{
    public static class UserEnemyDao
    {
        private static System.Collections.Generic.Dictionary<int, UserEnemy> _dbObjectDictionary = new System.Collections.Generic.Dictionary<int, UserEnemy>();

        private static UserEnemy Map(BUserEnemy userEnemy)
        {
            // EnemyId is the key here, so looking up a known enemy updates IsUnlocked and IsNew on
            // the loaded instance.
            var dbUserEnemy = _dbObjectDictionary.ContainsKey(userEnemy.EnemyId)? _dbObjectDictionary[userEnemy.EnemyId]: new UserEnemy();
            dbUserEnemy.EnemyId = userEnemy.EnemyId;
            dbUserEnemy.IsUnlocked = userEnemy.IsUnlocked;
            dbUserEnemy.IsNew = userEnemy.IsNew;
            return dbUserEnemy;
        }

        private static BUserEnemy Map(UserEnemy userEnemy)
        {
            return new BUserEnemy() {
                EnemyId = userEnemy.EnemyId,
                IsUnlocked = userEnemy.IsUnlocked,
                IsNew = userEnemy.IsNew,
            };
        }

        public static System.Collections.Generic.IEnumerable<BUserEnemy> GetAll()
        {
            var dbUserEnemies = IDataAccessObjectExtensionMethods.Connection.Table<UserEnemy>().ToList();
            // Replaces the cache. Duplicate EnemyId values in the table make ToDictionary throw.
            _dbObjectDictionary = dbUserEnemies.ToDictionary(x => x.EnemyId);
            return dbUserEnemies.Select(Map);
        }

        public static void Create(this BUserEnemy userEnemy)
        {
            var dbUserEnemy = Map(userEnemy);
            dbUserEnemy.Create();
            // Add throws if the EnemyId is already cached.
            _dbObjectDictionary.Add(dbUserEnemy.EnemyId, dbUserEnemy);
            userEnemy.EnemyId = dbUserEnemy.EnemyId;
        }

        public static void Save(this BUserEnemy userEnemy)
        {
            Map(userEnemy).Save();
        }

        public static void Remove(this BUserEnemy userEnemy)
        {
            Map(userEnemy).Remove();
            // Dropping the entry after removing the row lets a later Create with the same EnemyId
            // add it again without the Add throwing.
            _dbObjectDictionary.Remove(userEnemy.EnemyId);
        }
    }
}
