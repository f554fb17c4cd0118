/*
 * Row mapping for the achievement table used by the SQLite4Unity3d ORM; AchievementDao reads every
 * row and copies each property into the business Achievement.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("achievement")]
    public class Achievement : IDataAccessObject
    {
        /// <summary>
        /// AutoIncrement lets SQLite assign this key when a row is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("achievement_id")]
        public int AchievementId { get; set; }
        
        [Column("achievement_type")]
        public string AchievementType { get; set; }
        
        [Column("amount")]
        public long Amount { get; set; }
        
        [Column("reward_currency_type")]
        public string RewardCurrencyType { get; set; }
        
        [Column("reward_currency_amount")]
        public int RewardCurrencyAmount { get; set; }
        
        [Column("icon")]
        public string Icon { get; set; }
    }
}
