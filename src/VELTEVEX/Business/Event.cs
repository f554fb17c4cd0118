namespace VELTEVEX.Business
{
    /// <summary>
    /// A special event: its reward tower, its enemy and the ultra_enemy_rate type it uses.
    /// </summary>
    public class Event
    {
        public Event()
        {
        }

        public int EventId { get; set; }
        public int TowerId { get; set; }
        public int EnemyId { get; set; }
        public int EnemyRateType { get; set; }
    }
}
