/*
 * Keeps per-map progress keyed by map id: the wave record, the completion count, and flags for
 * whether the map was rewarded and whether it was played.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_map")]
    public class UserMap : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("map_id")]
        public int MapId { get; set; }

        [Column("wave_record")]
        public int WaveRecord { get; set; }

        [Column("complete_count")]
        public int CompleteCount { get; set; }

        [Column("rewarded")]
        public bool Rewarded { get; set; }

        [Column("played")]
        public bool Played { get; set; }
    }
}
