/*
 * Loads every enemy row through the static Connection and turns each into the business Enemy type
 * by copying its fields one to one.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Business;

namespace VELTEVEX.Models
{
    public static class EnemyDao
    {
		static Enemy Map (Models.DB.Enemy enemy)
		{
			return new Enemy() {
				EnemyId = enemy.EnemyId,
				Order = enemy.Order,
				EnemyType = enemy.EnemyType,
				Icon = enemy.Icon,
				Element = enemy.Element,
				DisplayType = enemy.DisplayType,
			};
		} 

        public static IEnumerable<Enemy> GetAll ()
        {
            // ToList runs the query at once, but Select is deferred, so each enumeration of the
            // result builds new Enemy objects.
            return IDataAccessObjectExtensionMethods.Connection.Table<Models.DB.Enemy> ().ToList ().Select (Map);
        }
    }
}
