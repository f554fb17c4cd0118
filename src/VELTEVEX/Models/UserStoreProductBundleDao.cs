/*
 * Moves store product bundle records between business objects and db rows. It caches db instances
 * in a dictionary keyed by UserStoreProductBundleId. GetAll replaces that dictionary with the rows
 * it loads, and Create adds each new row under the id it holds after creation. Map reuses the
 * cached instance for a known id, so Save and Remove act on the object that GetAll or Create
 * produced. Ids missing from the dictionary get a fresh db object, and Save and Remove do not add
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    using Business = Business;

    public static class UserStoreProductBundleDao
    {
        /// <summary>
        /// Cache of db instances by bundle id, filled only by GetAll and Create.
        /// </summary>
        private static Dictionary<int, DB.UserStoreProductBundle> _dbObjectDictionary = new Dictionary<int, DB.UserStoreProductBundle>();

        private static DB.UserStoreProductBundle Map(Business.UserStoreProductBundle userStoreProductBundle)
        {
            // Reuses the cached instance for a known id and otherwise builds a new one; for
            // example, after GetAll loads ids 4 and 5, mapping id 5 updates that loaded object,
            // while id 8 gets a fresh, uncached instance.
            var dbObject = _dbObjectDictionary.ContainsKey(userStoreProductBundle.UserStoreProductBundleId) ? _dbObjectDictionary[userStoreProductBundle.UserStoreProductBundleId] : new DB.UserStoreProductBundle();

            dbObject.UserStoreProductBundleId = userStoreProductBundle.UserStoreProductBundleId;
            dbObject.StoreProductId = userStoreProductBundle.StoreProductId;
            dbObject.RemainTime = userStoreProductBundle.RemainTime;
            dbObject.Purchased = userStoreProductBundle.Purchased;

            return dbObject;
        }

        /// <summary>
        /// Each call returns a new business object holding copies of the four fields.
        /// </summary>
        private static Business.UserStoreProductBundle Map(DB.UserStoreProductBundle userStoreProductBundle)
        {
            return new Business.UserStoreProductBundle
            {
                UserStoreProductBundleId = userStoreProductBundle.UserStoreProductBundleId,
                StoreProductId = userStoreProductBundle.StoreProductId,
                RemainTime = userStoreProductBundle.RemainTime,
                Purchased = userStoreProductBundle.Purchased
            };
        }

        /// <summary>
        /// Get All UserStoreProductBundle
        /// </summary>
        public static IEnumerable<Business.UserStoreProductBundle> GetAll()
        {
            var userStoreProductBundles = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserStoreProductBundle>().ToList();
            // ToDictionary replaces the old cache wholesale and throws ArgumentException if two
            // rows share an id.
            _dbObjectDictionary = userStoreProductBundles.ToDictionary(x => x.UserStoreProductBundleId);
            // Lazy: mapping reruns on each enumeration and produces fresh business objects every
            // time.
            return userStoreProductBundles.Select(Map);
        }

        /// <summary>
        /// Create new UserStoreProductBundle, if success than set
        /// business object param UserStoreProductBundleId
        /// </summary>
        /// <param name="userStoreProductBundle">UserStoreProductBundle business object.</param>
        public static void Create(this Business.UserStoreProductBundle userStoreProductBundle)
        {
            var dbObject = Map(userStoreProductBundle);
            dbObject.Create();
            // Dictionary.Add throws ArgumentException if this id is already cached, so the key
            // must not be present yet.
            _dbObjectDictionary.Add(dbObject.UserStoreProductBundleId, dbObject);
            // Copies the id back so the business object matches the created row.
            userStoreProductBundle.UserStoreProductBundleId = dbObject.UserStoreProductBundleId;
        }

        /// <summary>
        /// Save UserStoreProductBundle.
        /// </summary>
        /// <param name="userStoreProductBundle">UserStoreProductBundle business object.</param>
        public static void Save(this Business.UserStoreProductBundle userStoreProductBundle)
        {
            // Goes through Map, so an uncached id is saved from a new db object that is not added
            // to the cache.
            Map(userStoreProductBundle).Save();
        }

        /// <summary>
        /// Delete UserStoreProductBundle.
        /// </summary>
        /// <param name="userStoreProductBundle">UserStoreProductBundle business object.</param>
        public static void Remove(this Business.UserStoreProductBundle userStoreProductBundle)
        {
            // Any cached entry for this id stays in the dictionary after removal.
            Map(userStoreProductBundle).Remove();
        }
    }
}
