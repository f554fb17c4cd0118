/*
 * Row type of the per-wave enemy table: one enemy's combat stats and drops for one wave of one
 * map.
 */
namespace VELTEVEX.Business
{
    /// <summary>
    /// Stats and drops of one enemy in one wave of one map.
    /// </summary>
    public class EnemyWave
    {
        public EnemyWave()
        {
        }

        public int EnemyWaveId { get; set; }
        public int MapId { get; set; }
        public int Wave { get; set; }
        /// <summary>
        /// EnemyType, MapId, Wave and EnemyId are the values IUserService.GetEnemyWave takes to
        /// pick one row.
        /// </summary>
        public string EnemyType { get; set; }
        public int EnemyId { get; set; }
        public int SummonerId { get; set; }
        public int SummonWeight { get; set; }
        public long Health { get; set; }
        public float Defence { get; set; }
        public int MovementSpeed { get; set; }
        public int Attack { get; set; }
        public float Speed { get; set; }
        public float Range { get; set; }
        public string HeroActionType { get; set; }
        /// <summary>
        /// IUserService takes this row in EnemyEarnCoin, GetEnemyEarnOrb, GetEnemyEarnGem and
        /// GetEnemyEarnPowerStone.
        /// </summary>
        public int CoinDropAmount { get; set; }
        public float OrbDropChance { get; set; }
        public int OrbDropAmount { get; set; }
        public float GemDropChance { get; set; }
        public int PowerStoneDrop { get; set; }
    }
}
