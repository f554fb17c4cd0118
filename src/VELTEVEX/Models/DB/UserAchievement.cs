/*
 * Stores a long amount against an achievement id under a generated key; AchievementId is neither a
 * key nor indexed, so one achievement can appear in several rows.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_achievement")]
    public class UserAchievement : IDataAccessObject
        {
            [PrimaryKey, AutoIncrement, Column("user_achievement_id")]
            public int UserAchievementId { get; set; }

            [Column("achievement_id")]
            public int AchievementId { get; set; }

            [Column("amount")]
            public long Amount { get; set; }
        }
}
