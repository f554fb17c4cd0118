/*
 * Reads all event rows and maps each into the business Event, copying the event, tower and enemy
 * ids and the enemy rate type.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Models.DB;
using VELTEVEX.Business;

namespace VELTEVEX.Models
{
    public static class EventDao
    {
        /// <summary>
        /// Both Event types are fully qualified because this file imports VELTEVEX.Models.DB and
        /// VELTEVEX.Business, and a bare Event would be ambiguous.
        /// </summary>
        static VELTEVEX.Business.Event Map (Models.DB.Event e)
        {
            return new VELTEVEX.Business.Event () {
                EventId = e.EventId,
                TowerId = e.TowerId,
                EnemyId = e.EnemyId,
                EnemyRateType = e.EnemyRateType,
            };
        }

        public static IEnumerable<VELTEVEX.Business.Event> GetAll ()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<Models.DB.Event> ().ToList ().Select (Map);
        }
    }
}
