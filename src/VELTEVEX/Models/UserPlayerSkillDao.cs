/*
 * Converts business UserPlayerSkill objects to and from database rows, caching row objects in a
 * static dictionary keyed by UserPlayerSkillId. That is the row's own id, distinct from
 * PlayerSkillId. GetAll reloads the cache. Create, Save and Remove map a business object onto the
 * cached row for its UserPlayerSkillId, or onto a new instance, before calling the row's method.
 */
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Models.DB;
using BUserPlayerSkill = VELTEVEX.Business.UserPlayerSkill;

namespace VELTEVEX.Models
{
    public static class UserPlayerSkillDao
    {
        private static System.Collections.Generic.Dictionary<int, UserPlayerSkill> _dbObjectDictionary = new System.Collections.Generic.Dictionary<int, UserPlayerSkill>();

        private static UserPlayerSkill Map(BUserPlayerSkill userPlayerSkill)
        {
            // The lookup uses UserPlayerSkillId, not PlayerSkillId. Two business objects for the
            // same skill but with different row ids therefore map to separate row objects.
            var dbUserPlayerSkill = _dbObjectDictionary.ContainsKey(userPlayerSkill.UserPlayerSkillId)? _dbObjectDictionary[userPlayerSkill.UserPlayerSkillId]: new UserPlayerSkill();
            dbUserPlayerSkill.UserPlayerSkillId = userPlayerSkill.UserPlayerSkillId;
            dbUserPlayerSkill.PlayerSkillId = userPlayerSkill.PlayerSkillId;
            dbUserPlayerSkill.Level = userPlayerSkill.Level;
            dbUserPlayerSkill.IsUnlocked = userPlayerSkill.IsUnlocked;
            return dbUserPlayerSkill;
        }

        private static BUserPlayerSkill Map(UserPlayerSkill userPlayerSkill)
        {
            return new BUserPlayerSkill() {
                UserPlayerSkillId = userPlayerSkill.UserPlayerSkillId,
                PlayerSkillId = userPlayerSkill.PlayerSkillId,
                Level = userPlayerSkill.Level,
                IsUnlocked = userPlayerSkill.IsUnlocked
            };
        }

        public static System.Collections.Generic.IEnumerable<BUserPlayerSkill> GetAll()
        {
            var dbUserPlayerSkills = IDataAccessObjectExtensionMethods.Connection.Table<UserPlayerSkill>().ToList();
            // Replaces the cache. ToDictionary throws on duplicate UserPlayerSkillId values.
            _dbObjectDictionary = dbUserPlayerSkills.ToDictionary(x => x.UserPlayerSkillId);
            return dbUserPlayerSkills.Select(Map);
        }

        public static void Create(this BUserPlayerSkill userPlayerSkill)
        {
            var dbUserPlayerSkill = Map(userPlayerSkill);
            dbUserPlayerSkill.Create();
            // Dictionary.Add throws if the id the row holds after Create is already cached.
            _dbObjectDictionary.Add(dbUserPlayerSkill.UserPlayerSkillId, dbUserPlayerSkill);
            // Copies that id back so the business object and cache agree.
            userPlayerSkill.UserPlayerSkillId = dbUserPlayerSkill.UserPlayerSkillId;
        }

        public static void Save(this BUserPlayerSkill userPlayerSkill)
        {
            // Level and IsUnlocked are copied onto the cached row before it saves.
            Map(userPlayerSkill).Save();
        }

        public static void Remove(this BUserPlayerSkill userPlayerSkill)
        {
            Map(userPlayerSkill).Remove();
        }
    }
}
