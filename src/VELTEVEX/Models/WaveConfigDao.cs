/*
 * Reads wave configuration rows into business objects. Unlike the user data classes, it has no
 * cache and no write methods, so each GetAll call queries the table again.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    using Business = Business;

    public static class WaveConfigDao
    {
        /// <summary>
        /// Builds a new business object per row, copying the six fields including the enemy
        /// sequence and first-clear orb reward.
        /// </summary>
        private static Business.WaveConfig Map(DB.WaveConfig waveConfig)
        {
            return new Business.WaveConfig
            {
                WaveConfigId = waveConfig.WaveConfigId,
                MapId = waveConfig.MapId,
                Wave = waveConfig.Wave,
                SalesmanAppear = waveConfig.SalesmanAppear,
                EnemySequence = waveConfig.EnemySequence,
                FirstClearEarnOrb = waveConfig.FirstClearEarnOrb
            };
        }

        /// <summary>
        /// Get All WaveConfig
        /// </summary>
        public static IEnumerable<Business.WaveConfig> GetAll()
        {
            // ToList runs the query once per GetAll call; Select then maps lazily, giving new
            // business objects on each enumeration.
            var waveConfigs = IDataAccessObjectExtensionMethods.Connection.Table<DB.WaveConfig>().ToList();
            return waveConfigs.Select(Map);
        }
    }
}
