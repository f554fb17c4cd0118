/*
 * Reads all bonus rows through the same static Connection and converts each into a business Bonus.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class BonusDao
    {
        /// <summary>
        /// Copies all eight fields unchanged, including Weight and EventOnly.
        /// </summary>
        private static VELTEVEX.Business.Bonus Map(VELTEVEX.Models.DB.Bonus bonus)
        {
            return new VELTEVEX.Business.Bonus
            {
                BonusId = bonus.BonusId,
                BonusType = bonus.BonusType,
                BaseAmount = bonus.BaseAmount,
                Factor = bonus.Factor,
                WaveCount = bonus.WaveCount,
                Duration = bonus.Duration,
                Weight = bonus.Weight,
                EventOnly = bonus.EventOnly
            };
        }

        public static IEnumerable<VELTEVEX.Business.Bonus> GetAll()
        {
            // The table is read fully into a list first; the mapping then happens lazily, once per
            // enumeration of the result.
            return IDataAccessObjectExtensionMethods.Connection.Table<VELTEVEX.Models.DB.Bonus>().ToList().Select(Map);
        }
    }
}
