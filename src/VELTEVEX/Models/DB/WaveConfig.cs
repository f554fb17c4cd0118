/*
 * Configures one wave of a map: whether the salesman appears, the enemy sequence stored as a
 * single string, and the orb amount earned on first clear.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("wave_config")]
    public class WaveConfig : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("wave_config_id")]
        public int WaveConfigId { get; set; }

        /// <summary>
        /// As in user_wave, map and wave have separate non-unique indexes, so a map and wave pair
        /// is not enforced to be unique.
        /// </summary>
        [Indexed, Column("map_id")]
        public int MapId { get; set; }

        [Indexed, Column("wave")]
        public int Wave { get; set; }

        [Column("salesman_appear")]
        public bool SalesmanAppear { get; set; }

        [Column("enemy_sequence")]
        public string EnemySequence { get; set; }

        [Column("first_clear_earn_orb")]
        public long FirstClearEarnOrb { get; set; }
    }
}
