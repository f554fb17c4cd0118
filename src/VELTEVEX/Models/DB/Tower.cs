/*
 * Row mapping for the tower table: type, gacha level bonus type, growth type, rarity, element and
 * block gacha type as strings, an int gacha weight and an IgnorePowerStone flag.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("tower")]
    public class Tower : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("tower_id")]
        public int TowerId { get; set; }
        
        [Column("tower_type")]
        public string TowerType { get; set; }
        
        [Column("gacha_level_bonus_type")]
        public string GachaLevelBonusType { get; set; }
        
        [Column("growth_type")]
        public string GrowthType { get; set; }
        
        /// <summary>
        /// Rarity is a string; TowerGachaLevel also has a Rarity string column.
        /// </summary>
        [Column("rarity")]
        public string Rarity { get; set; }
        
        [Column("gacha_weight")]
        public int GachaWeight { get; set; }
        
        [Column("block_gacha_type")]
        public string BlockGachaType { get; set; }
        
        [Column("element")]
        public string Element { get; set; }
        
        [Column("ignore_power_stone")]
        public bool IgnorePowerStone { get; set; }
    }
}
