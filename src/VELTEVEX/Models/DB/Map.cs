/*
 * Row mapping for the map table, holding int ids named for a map group, an unlock map, a boss
 * enemy and a reward tower, plus type, level and image strings.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("map")]
    public class Map : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("map_id")]
        public int MapId { get; set; }
        
        [Column("map_group_id")]
        public int MapGroupId { get; set; }
        
        /// <summary>
        /// MapLevel is stored as text, not as a number.
        /// </summary>
        [Column("map_level")]
        public string MapLevel { get; set; }
        
        [Column("unlock_map_id")]
        public int UnlockMapId { get; set; }
        
        [Column("map_type")]
        public string MapType { get; set; }
        
        [Column("boss_enemy_id")]
        public int BossEnemyId { get; set; }
        
        [Column("reward_tower_id")]
        public int RewardTowerId { get; set; }
        
        [Column("map_image")]
        public string MapImage { get; set; }
    }
}
