/*
 * Moves tower slot records (slot, tower id, unlocked flag) between business objects and db rows.
 * It caches db instances in a dictionary keyed by UserTowerSlotId. GetAll replaces the cache with
 * the loaded rows and Create adds each new row to it. Map reuses a cached instance when the id is
 * known, so Save and Remove act on that loaded object. Unknown ids get a new db object that is
 * never added to the cache.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    using Business = Business;

    public static class UserTowerSlotDao
    {
        /// <summary>
        /// Cache of db slot instances by UserTowerSlotId, filled by GetAll and Create only.
        /// </summary>
        private static Dictionary<int, DB.UserTowerSlot> _dbObjectDictionary = new Dictionary<int, DB.UserTowerSlot>();

        private static DB.UserTowerSlot Map(Business.UserTowerSlot userTowerSlot)
        {
            // For example, after GetAll loads slots 1 to 3, mapping slot 2 overwrites that cached
            // instance's four fields, while slot 6 gets a new instance.
            var dbObject = _dbObjectDictionary.ContainsKey(userTowerSlot.UserTowerSlotId) ? _dbObjectDictionary[userTowerSlot.UserTowerSlotId] : new DB.UserTowerSlot();

            dbObject.UserTowerSlotId = userTowerSlot.UserTowerSlotId;
            dbObject.Slot = userTowerSlot.Slot;
            dbObject.TowerId = userTowerSlot.TowerId;
            dbObject.Unlocked = userTowerSlot.Unlocked;

            return dbObject;
        }

        /// <summary>
        /// Returns a new business slot on each call, copying the four fields.
        /// </summary>
        private static Business.UserTowerSlot Map(DB.UserTowerSlot userTowerSlot)
        {
            return new Business.UserTowerSlot
            {
                UserTowerSlotId = userTowerSlot.UserTowerSlotId,
                Slot = userTowerSlot.Slot,
                TowerId = userTowerSlot.TowerId,
                Unlocked = userTowerSlot.Unlocked
            };
        }

        /// <summary>
        /// Get All UserTowerSlot
        /// </summary>
        public static IEnumerable<Business.UserTowerSlot> GetAll()
        {
            var userTowerSlots = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserTowerSlot>().ToList();
            // Throws ArgumentException if two rows share a UserTowerSlotId.
            _dbObjectDictionary = userTowerSlots.ToDictionary(x => x.UserTowerSlotId);
            
            // Lazy Select: each enumeration builds new business slots.
            return userTowerSlots.Select(Map);
        }

        /// <summary>
        /// Create new UserTowerSlot, if success than set
        /// business object param UserTowerSlotId
        /// </summary>
        /// <param name="userTowerSlot">UserTowerSlot business object.</param>
        public static void Create(this Business.UserTowerSlot userTowerSlot)
        {
            var dbObject = Map(userTowerSlot);
            dbObject.Create();
            // Add throws ArgumentException if this id is already cached.
            _dbObjectDictionary.Add(dbObject.UserTowerSlotId, dbObject);
            // Copies the id back so the caller's slot matches the created row.
            userTowerSlot.UserTowerSlotId = dbObject.UserTowerSlotId;
        }

        /// <summary>
        /// Save UserTowerSlot.
        /// </summary>
        /// <param name="userTowerSlot">UserTowerSlot business object.</param>
        public static void Save(this Business.UserTowerSlot userTowerSlot)
        {
            Map(userTowerSlot).Save();
        }

        /// <summary>
        /// Delete UserTowerSlot.
        /// </summary>
        /// <param name="userTowerSlot">UserTowerSlot business object.</param>
        public static void Remove(this Business.UserTowerSlot userTowerSlot)
        {
            // The cached entry for this id remains in the dictionary after removal.
            Map(userTowerSlot).Remove();
        }
    }
}
