/*
 * Converts business UserEvent objects to and from database rows, caching row objects by EventId in
 * a static dictionary. GetAll reloads the table and the cache. Create, Save and Remove map a
 * business object onto the cached row for its EventId, or onto a new instance, before calling the
 * row's own method. Remove clears the cache entry as well.
 */
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Models.DB;
using BUserEvent = VELTEVEX.Business.UserEvent;

namespace VELTEVEX.Models
{
    public static class UserEventDao
    {
        private static System.Collections.Generic.Dictionary<int, UserEvent> _dbObjectDictionary = new System.Collections.Generic.Dictionary<int, UserEvent>();

        private static UserEvent Map(BUserEvent userEvent)
        {
            // The cached instance is reused for a known EventId. Its KnomesCaught, UltraStoneEarn
            // and LastStartTime are then overwritten.
            var dbUserEvent = _dbObjectDictionary.ContainsKey(userEvent.EventId)? _dbObjectDictionary[userEvent.EventId]: new UserEvent();
            dbUserEvent.EventId = userEvent.EventId;
            dbUserEvent.KnomesCaught = userEvent.KnomesCaught;
            dbUserEvent.UltraStoneEarn = userEvent.UltraStoneEarn;
            dbUserEvent.LastStartTime = userEvent.LastStartTime;
            return dbUserEvent;
        }

        private static BUserEvent Map(UserEvent userEvent)
        {
            return new BUserEvent() {
                EventId = userEvent.EventId,
                KnomesCaught = userEvent.KnomesCaught,
                UltraStoneEarn = userEvent.UltraStoneEarn,
                LastStartTime = userEvent.LastStartTime
            };
        }

        public static System.Collections.Generic.IEnumerable<BUserEvent> GetAll()
        {
            var dbUserEvents = IDataAccessObjectExtensionMethods.Connection.Table<UserEvent>().ToList();
            // Replaces the cache. ToDictionary throws on duplicate EventId values.
            _dbObjectDictionary = dbUserEvents.ToDictionary(x => x.EventId);
            return dbUserEvents.Select(Map);
        }

        public static void Create(this BUserEvent userEvent)
        {
            var dbUserEvent = Map(userEvent);
            dbUserEvent.Create();
            // The row's EventId after Create becomes the cache key. No id is copied back to the
            // business object, so that object keeps the EventId it was given.
            _dbObjectDictionary.Add(dbUserEvent.EventId, dbUserEvent);
        }

        public static void Save(this BUserEvent userEvent)
        {
            Map(userEvent).Save();
        }

        public static void Remove(this BUserEvent userEvent)
        {
            Map(userEvent).Remove();
            // Removing the entry lets the same EventId be created again without Add throwing.
            _dbObjectDictionary.Remove(userEvent.EventId);
        }
    }
}
