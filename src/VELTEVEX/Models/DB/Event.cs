/*
 * Row mapping for the event table, linking each event id to a tower id, an enemy id and an int
 * rate type.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("event")]
    public class Event : IDataAccessObject
    {
        /// <summary>
        /// No AutoIncrement, so callers supply the key.
        /// </summary>
        [PrimaryKey, Column("event_id")]
        public int EventId { get; set; }
        
        [Column("tower_id")]
        public int TowerId { get; set; }
        
        [Column("enemy_id")]
        public int EnemyId { get; set; }
        
        [Column("enemy_rate_type")]
        public int EnemyRateType { get; set; }
    }
}
