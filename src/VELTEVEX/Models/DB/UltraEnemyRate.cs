/*
 * Maps an ultra_enemy_rate row that holds an appear chance and a stone drop range for a map and a
 * rate type; the key is not AutoIncrement, so each row carries its own id.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("ultra_enemy_rate")]
    public class UltraEnemyRate : IDataAccessObject
    {
        [PrimaryKey, Column("ultra_enemy_rate_id")]
        public int UltraEnemyRateId { get; set; }

        [Column("map_id")]
        public int MapId { get; set; }

        [Column("rate_type")]
        public int RateType { get; set; }

        [Column("appear_chance")]
        public float AppearChance { get; set; }

        [Column("stone_drop_min")]
        public int StoneDropMin { get; set; }

        [Column("stone_drop_max")]
        public int StoneDropMax { get; set; }
    }
}
