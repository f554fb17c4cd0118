/*
 * A plain property bag grouping a UserTower with a piece count, a currency reward type and amount,
 * and a level-up flag.
 */
using VELTEVEX.Business;

namespace VELTEVEX.Services
{
    public class GachaInfo
    {
        public UserTower UserTower { get; set; }
        public int PieceCount { get; set; }
        public string RewardCurrencyType { get; set; }
        public long RewardCurrencyAmount { get; set; }
        public bool IsGachaLevelUp { get; set; }
    }
}
