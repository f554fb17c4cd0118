/*
 * Reads every enemy wave row, with its map and wave, enemy and summon data, combat stats and drop
 * settings, and converts each into the business EnemyWave type.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Business;

namespace VELTEVEX.Models
{
    public static class EnemyWaveDao
    {
        /// <summary>
        /// Each property is assigned from the row property of the same name; a column added to the
        /// row type is not carried over unless it is also assigned here.
        /// </summary>
        static EnemyWave Map (Models.DB.EnemyWave enemyWave)
        {
            return new EnemyWave () {
                EnemyWaveId = enemyWave.EnemyWaveId,
                MapId = enemyWave.MapId,
                Wave = enemyWave.Wave,
                EnemyType = enemyWave.EnemyType,
                EnemyId = enemyWave.EnemyId,
                SummonerId = enemyWave.SummonerId,
                SummonWeight = enemyWave.SummonWeight,
                Health = enemyWave.Health,
                Defence = enemyWave.Defence,
                Attack = enemyWave.Attack,
                Speed = enemyWave.Speed,
                Range = enemyWave.Range,
                MovementSpeed = enemyWave.MovementSpeed,
                HeroActionType = enemyWave.HeroActionType,
                CoinDropAmount = enemyWave.CoinDropAmount,
                OrbDropChance = enemyWave.OrbDropChance,
                OrbDropAmount = enemyWave.OrbDropAmount,
                GemDropChance = enemyWave.GemDropChance,
                PowerStoneDrop = enemyWave.PowerStoneDrop,
            };
        }

        public static IEnumerable<EnemyWave> GetAll ()
        {
            // The whole table is loaded into memory by ToList with no filter, so any selection by
            // map or wave has to happen on the returned sequence.
            return IDataAccessObjectExtensionMethods.Connection.Table<Models.DB.EnemyWave> ().ToList ().Select (Map);
        }
    }
}
