/*
 * Row mapping for retry_config, giving a gem cost for each retry count, with the count itself as
 * the auto-incremented key.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("retry_config")]
    public class RetryConfig : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("retry_count")]
        public int RetryCount { get; set; }
        
        [Column("gem_cost")]
        public int GemCost { get; set; }
    }
}
