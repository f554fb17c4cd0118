/*
 * Row mapping for the bonus table; BonusDao loads every row and copies all eight properties into
 * the business Bonus without conversion.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("bonus")]
    public class Bonus : IDataAccessObject
    {
        /// <summary>
        /// The key is AutoIncrement, so SQLite assigns it on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("bonus_id")]
        public int BonusId { get; set; }
        
        [Column("bonus_type")]
        public string BonusType { get; set; }
        
        [Column("base_amount")]
        public long BaseAmount { get; set; }
        
        /// <summary>
        /// Stored as a float and passed through unchanged by BonusDao.Map.
        /// </summary>
        [Column("factor")]
        public float Factor { get; set; }
        
        [Column("wave_count")]
        public int WaveCount { get; set; }
        
        [Column("duration")]
        public int Duration { get; set; }
        
        [Column("weight")]
        public int Weight { get; set; }
        
        [Column("event_only")]
        public bool EventOnly { get; set; }
    }
}
