/*
 * Row mapping for player_skill_upgrade, with rows carrying an indexed skill id and an indexed
 * level, an upgrade cost, effect values and a cooldown.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("player_skill_upgrade")]
    public class PlayerSkillUpgrade : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("player_skill_upgrade_id")]
        public int PlayerSkillUpgradeId { get; set; }
        
        [Indexed, Column("player_skill_id")]
        public int PlayerSkillId { get; set; }
        
        [Indexed, Column("level")]
        public int Level { get; set; }

        [Column("upgrade_currency_type")]
        public string UpgradeCurrencyType { get; set; }

        /// <summary>
        /// The cost amount is a long, and the currency it is paid in is named by a string.
        /// </summary>
        [Column("upgrade_currency_amount")]
        public long UpgradeCurrencyAmount { get; set; }
        
        [Column("amount")]
        public float Amount { get; set; }
        
        [Column("radius")]
        public float Radius { get; set; }
        
        [Column("duration")]
        public float Duration { get; set; }
        
        /// <summary>
        /// CooldownTime is an int while Duration is a float.
        /// </summary>
        [Column("cooldown_time")]
        public int CooldownTime { get; set; }
    }
}
