/*
 * Rank row for a Mode, Normal or Hard as given by the constants below: the Ranking name, its
 * ScoreMin and the RewardPowerStone amount tied to it.
 */
namespace VELTEVEX.Business
{
    public class RankConfig
    {
        /// <summary>
        /// Values for Mode.
        /// </summary>
        public const string Normal = "Normal";
        public const string Hard = "Hard";

        public RankConfig()
        {
        }

        public int RankId { get; set; }
        public string Mode { get; set; }
        public string Ranking { get; set; }
        public long ScoreMin { get; set; }
        public long RewardPowerStone { get; set; }
    }

}
