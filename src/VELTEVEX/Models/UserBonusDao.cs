/*
 * Maps business UserBonus objects onto database rows, caching the loaded row objects by
 * UserBonusId in a static dictionary. GetAll rebuilds the cache from the table. Every write first
 * maps its business object onto the cached row for that id, or onto a new one, and then persists
 * through the row object. All four stored fields are copied in both directions.
 */
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Models.DB;
using BUserBonus = VELTEVEX.Business.UserBonus;

namespace VELTEVEX.Models
{
    public static class UserBonusDao
    {
        private static System.Collections.Generic.Dictionary<int, UserBonus> _dbObjectDictionary = new System.Collections.Generic.Dictionary<int, UserBonus>();

        private static UserBonus Map(BUserBonus userBonus)
        {
            // For an id that is not cached, a new UserBonus is made. Otherwise the loaded instance
            // is updated in place, overwriting BonusType, RemainWave and Amount.
            var dbUserBonus = _dbObjectDictionary.ContainsKey(userBonus.UserBonusId)? _dbObjectDictionary[userBonus.UserBonusId]: new UserBonus();
            dbUserBonus.UserBonusId = userBonus.UserBonusId;
            dbUserBonus.BonusType = userBonus.BonusType;
            dbUserBonus.RemainWave = userBonus.RemainWave;
            dbUserBonus.Amount = userBonus.Amount;
            return dbUserBonus;
        }

        private static BUserBonus Map(UserBonus userBonus)
        {
            return new BUserBonus() {
                UserBonusId = userBonus.UserBonusId,
                BonusType = userBonus.BonusType,
                RemainWave = userBonus.RemainWave,
                Amount = userBonus.Amount,
            };
        }

        public static System.Collections.Generic.IEnumerable<BUserBonus> GetAll()
        {
            var dbUserBonuses = IDataAccessObjectExtensionMethods.Connection.Table<UserBonus>().ToList();
            // The cache is replaced, not merged, and ToDictionary throws on a duplicate
            // UserBonusId.
            _dbObjectDictionary = dbUserBonuses.ToDictionary(x => x.UserBonusId);
            return dbUserBonuses.Select(Map);
        }

        public static void Create(this BUserBonus userBonus)
        {
            var dbUserBonus = Map(userBonus);
            dbUserBonus.Create();
            // The key is read after the row's Create call. Add throws if that id is already
            // present.
            _dbObjectDictionary.Add(dbUserBonus.UserBonusId, dbUserBonus);
            // Writes the row's id back so the business object matches its cache key.
            userBonus.UserBonusId = dbUserBonus.UserBonusId;
        }

        public static void Save(this BUserBonus userBonus)
        {
            Map(userBonus).Save();
        }

        public static void Remove(this BUserBonus userBonus)
        {
            Map(userBonus).Remove();
        }
    }
}
