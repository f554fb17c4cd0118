namespace VELTEVEX.Business
{
    /// <summary>
    /// Static achievement definition: reaching Amount of AchievementType earns the reward.
    /// </summary>
    public class Achievement
    {
        public Achievement()
        {
        }

        public int AchievementId { get; set; }
        public string AchievementType { get; set; }
        public long Amount { get; set; }
        public string RewardCurrencyType { get; set; }
        public int RewardCurrencyAmount { get; set; }
        public string Icon { get; set; }
    }
}
