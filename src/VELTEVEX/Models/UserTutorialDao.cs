/*
 * Moves tutorial progress records between business objects and db rows. It caches db instances in
 * a dictionary keyed by TutorialName rather than by UserTutorialId. GetAll rebuilds the cache and
 * Create adds to it under the tutorial name. Remove drops the name from the cache after the db
 * removal. Map reuses the cached instance for a known name, so writes act on the object that was
 * loaded or created.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    using Business = Business;

    public static class UserTutorialDao
    {
        /// <summary>
        /// Cache keyed by tutorial name, so each name maps to at most one db instance.
        /// </summary>
        private static Dictionary<string, DB.UserTutorial> _dbObjectDictionary = new Dictionary<string, DB.UserTutorial>();

        private static DB.UserTutorial Map(Business.UserTutorial userTutorial)
        {
            // The lookup uses TutorialName, so a business object with a known name reuses that
            // cached instance even if its UserTutorialId differs; a null name makes ContainsKey
            // throw ArgumentNullException.
            var dbObject = _dbObjectDictionary.ContainsKey(userTutorial.TutorialName) ? _dbObjectDictionary[userTutorial.TutorialName] : new DB.UserTutorial();

            dbObject.UserTutorialId = userTutorial.UserTutorialId;
            dbObject.TutorialName = userTutorial.TutorialName;
            dbObject.RequireTutorialName = userTutorial.RequireTutorialName;
            dbObject.ActionType = userTutorial.ActionType;
            dbObject.Recorded = userTutorial.Recorded;

            return dbObject;
        }

        /// <summary>
        /// Returns a new business tutorial on each call, copying the five fields.
        /// </summary>
        private static Business.UserTutorial Map(DB.UserTutorial userTutorial)
        {
            return new Business.UserTutorial
            {
                UserTutorialId = userTutorial.UserTutorialId,
                TutorialName = userTutorial.TutorialName,
                RequireTutorialName = userTutorial.RequireTutorialName,
                ActionType = userTutorial.ActionType,
                Recorded = userTutorial.Recorded
            };
        }

        /// <summary>
        /// Get All UserTutorial
        /// </summary>
        public static IEnumerable<Business.UserTutorial> GetAll()
        {
            var userTutorials = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserTutorial>().ToList();
            // Throws ArgumentException if two rows share a tutorial name, or ArgumentNullException
            // if a name is null.
            _dbObjectDictionary = userTutorials.ToDictionary(x => x.TutorialName);
            
            // Lazy Select: each enumeration maps the rows again into new business objects.
            return userTutorials.Select(Map);
        }

        /// <summary>
        /// Create new UserTutorial, if success than set
        /// business object param UserTutorialId
        /// </summary>
        /// <param name="userTutorial">UserTutorial business object.</param>
        public static void Create(this Business.UserTutorial userTutorial)
        {
            var dbObject = Map(userTutorial);
            dbObject.Create();
            // Add throws ArgumentException if this name is already cached.
            _dbObjectDictionary.Add(dbObject.TutorialName, dbObject);
            // The id is copied back to the caller, while the cache stays keyed by name.
            userTutorial.UserTutorialId = dbObject.UserTutorialId;
        }

        /// <summary>
        /// Save UserTutorial.
        /// </summary>
        /// <param name="userTutorial">UserTutorial business object.</param>
        public static void Save(this Business.UserTutorial userTutorial)
        {
            Map(userTutorial).Save();
        }

        /// <summary>
        /// Delete UserTutorial.
        /// </summary>
        /// <param name="userTutorial">UserTutorial business object.</param>
        public static void Remove(this Business.UserTutorial userTutorial)
        {
            Map(userTutorial).Remove();
            // Drops the name's cache entry after the db removal; removing a name that is not
            // cached does nothing.
            _dbObjectDictionary.Remove(userTutorial.TutorialName);
        }
    }
}
