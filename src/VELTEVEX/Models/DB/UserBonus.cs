/*
 * Maps a user_bonus row: a float amount of a given bonus type and a remaining-wave count, under a
 * generated key.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_bonus")]
    public class UserBonus : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("user_bonus_id")]
        public int UserBonusId { get; set; }

        [Column("amount")]
        public float Amount { get; set; }

        [Column("bonus_type")]
        public string BonusType { get; set; }

        [Column("remain_wave")]
        public int RemainWave { get; set; }
    }
}
