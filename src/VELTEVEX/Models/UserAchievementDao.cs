/*
 * Converts business UserAchievement objects to and from their database rows, and keeps a static
 * cache of row objects keyed by UserAchievementId. GetAll fills the cache from the table. Create,
 * Save and Remove each map a business object onto the cached row object with the same id, or onto
 * a new one, and then call that row object's own method. Ids that are not in the cache get a new
 * row object, so GetAll is expected to run before any writes.
 */
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Models.DB;
using BUserAchievement = VELTEVEX.Business.UserAchievement;

namespace VELTEVEX.Models
{
    public static class UserAchievementDao
    {
        /// <summary>
        /// Each GetAll replaces the whole cache and Create adds to it; being static, it is shared
        /// by every caller.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, UserAchievement> _dbObjectDictionary = new System.Collections.Generic.Dictionary<int, UserAchievement>();

        private static UserAchievement Map(BUserAchievement userAchievement)
        {
            // Reusing the cached instance keeps one row object per id across repeated saves. An id
            // the cache does not hold gets a fresh object.
            var dbUserAchievement = _dbObjectDictionary.ContainsKey(userAchievement.UserAchievementId)? _dbObjectDictionary[userAchievement.UserAchievementId]: new UserAchievement();
            dbUserAchievement.UserAchievementId = userAchievement.UserAchievementId;
            dbUserAchievement.AchievementId = userAchievement.AchievementId;
            dbUserAchievement.Amount = userAchievement.Amount;
            return dbUserAchievement;
        }

        private static BUserAchievement Map(UserAchievement userAchievement)
        {
            return new BUserAchievement() {
                UserAchievementId = userAchievement.UserAchievementId,
                AchievementId = userAchievement.AchievementId,
                Amount = userAchievement.Amount,
            };
        }

        public static System.Collections.Generic.IEnumerable<BUserAchievement> GetAll()
        {
            var dbUserAchievements = IDataAccessObjectExtensionMethods.Connection.Table<UserAchievement>().ToList();
            // ToDictionary throws if two loaded rows share an id.
            _dbObjectDictionary = dbUserAchievements.ToDictionary(x => x.UserAchievementId);
            return dbUserAchievements.Select(Map);
        }

        public static void Create(this BUserAchievement userAchievement)
        {
            var dbUserAchievement = Map(userAchievement);
            dbUserAchievement.Create();
            // Dictionary.Add throws if this id is already cached, for example when the same
            // business object is created twice.
            _dbObjectDictionary.Add(dbUserAchievement.UserAchievementId, dbUserAchievement);
            // Copies back the id that the row object holds after its Create call, so later Save
            // and Remove calls find the same cached instance.
            userAchievement.UserAchievementId = dbUserAchievement.UserAchievementId;
        }

        public static void Save(this BUserAchievement userAchievement)
        {
            Map(userAchievement).Save();
        }

        public static void Remove(this BUserAchievement userAchievement)
        {
            Map(userAchievement).Remove();
        }
    }
}
