/*
 * Loads every row of the UltraEnemyRate table and turns each into a new business-layer
 * UltraEnemyRate. The class only reads, and it keeps no state between calls.
 */
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Models.DB;
using BUltraEnemyRate = VELTEVEX.Business.UltraEnemyRate;

namespace VELTEVEX.Models
{
    public static class UltraEnemyRateDao
    {
        private static BUltraEnemyRate Map(UltraEnemyRate ultraEnemyRate)
        {
            return new BUltraEnemyRate() {
                UltraEnemyRateId = ultraEnemyRate.UltraEnemyRateId,
                MapId = ultraEnemyRate.MapId,
                RateType = ultraEnemyRate.RateType,
                AppearChance = ultraEnemyRate.AppearChance,
                StoneDropMin = ultraEnemyRate.StoneDropMin,
                StoneDropMax = ultraEnemyRate.StoneDropMax
            };
        }

        public static System.Collections.Generic.IEnumerable<BUltraEnemyRate> GetAll()
        {
            // ToList runs the query when GetAll is called, but Select is deferred, so each
            // enumeration of the result builds fresh business objects from the loaded rows.
            return IDataAccessObjectExtensionMethods.Connection.Table<UltraEnemyRate>().ToList().Select(Map);
        }
    }
}
