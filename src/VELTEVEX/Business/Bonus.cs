namespace VELTEVEX.Business
{
    /// <summary>
    /// Static definition of a bonusman reward; BonusType holds the constants declared below.
    /// </summary>
    public class Bonus
    {
        public const string Coin = "Coin";
        public const string Gem = "Gem";
        public const string Orb = "Orb";
        public const string DamageBuff = "DamageBuff";
        public const string EarnCoinBuff = "EarnCoinBuff";
        public const string Stone = "Stone";

        public Bonus()
        {
        }

        public int BonusId { get; set; }
        public string BonusType { get; set; }
        public long BaseAmount { get; set; }
        public float Factor { get; set; }
        public int WaveCount { get; set; }
        public int Duration { get; set; }
        public int Weight { get; set; }
        public bool EventOnly { get; set; }
        /// <summary>
        /// Not stored: set when an event-only bonus is offered, to the running event's id.
        /// </summary>
        public int EventId { get; set; }
    }
}
