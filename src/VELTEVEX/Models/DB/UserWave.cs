/*
 * Keeps counters for each map and wave: a long completion count and two int enemy collect counts.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_wave")]
    public class UserWave : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("user_wave_id")]
        public int UserWaveId { get; set; }

        /// <summary>
        /// MapId and Wave are indexed separately rather than as one unique pair, so the schema
        /// allows duplicate rows for the same map and wave.
        /// </summary>
        [Indexed, Column("map_id")]
        public int MapId { get; set; }

        [Indexed, Column("wave")]
        public int Wave { get; set; }

        [Column("complete_count")]
        public long CompleteCount { get; set; }

        [Column("hero_enemy_collect_count")]
        public int HeroEnemyCollectCount { get; set; }

        [Column("special_enemy_collect_count")]
        public int SpecialEnemyCollectCount { get; set; }
    }
}
