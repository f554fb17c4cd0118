/*
 * Row mapping for rank_config, giving for a mode and ranking string a minimum score and a power
 * stone reward, both longs.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("rank_config")]
    public class RankConfig : IDataAccessObject
    {
        /// <summary>
        /// The key is not AutoIncrement.
        /// </summary>
        [PrimaryKey, Column("rank_id")]
        public int RankId { get; set; }
        
        [Column("mode")]
        public string Mode { get; set; }
        
        [Column("ranking")]
        public string Ranking { get; set; }
        
        [Column("score_min")]
        public long ScoreMin { get; set; }
        
        [Column("reward_power_stone")]
        public long RewardPowerStone { get; set; }
    }
}
