/*
 * Tracks per-event counters keyed by event id; LastStartTime is a plain long rather than a
 * DateTime, so its unit depends on whatever writes it.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_event")]
    public class UserEvent : IDataAccessObject
    {
        [PrimaryKey, Column("event_id")]
        public int EventId { get; set; }

        [Column("knomes_caught")]
        public int KnomesCaught { get; set; }

        [Column("ultra_stone_earn")]
        public int UltraStoneEarn { get; set; }

        [Column("last_start_time")]
        public long LastStartTime { get; set; }
    }
}
