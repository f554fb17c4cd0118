/*
 * Holds the level, gacha level, piece count, new flag, currency and extra level for each tower,
 * keyed by the tower id itself, so each tower has at most one row.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_tower")]
    public class UserTower : IDataAccessObject
    {
        [PrimaryKey, Column("tower_id")]
        public int TowerId { get; set; }

        [Column("level")]
        public int Level { get; set; }

        [Column("gacha_level")]
        public int GachaLevel { get; set; }

        /// <summary>
        /// PieceCount and UltraCurrency are int, unlike the long balances in UserData.
        /// </summary>
        [Column("piece_count")]
        public int PieceCount { get; set; }

        [Column("is_new")]
        public bool IsNew { get; set; }

        [Column("ultra_currency")]
        public int UltraCurrency { get; set; }

        [Column("extra_level")]
        public int ExtraLevel { get; set; }
    }
}
