/*
 * Row mapping for initial_config, holding starting coin, gem and orb amounts as ints under an
 * auto-incremented id.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("initial_config")]
    public class InitialConfig : IDataAccessObject
    {
        /// <summary>
        /// Nothing here limits the table to a single row.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("initial_config_id")]
        public int InitialConfigId { get; set; }
        
        [Column("initial_coin")]
        public int InitialCoin { get; set; }
        
        [Column("initial_gem")]
        public int InitialGem { get; set; }
        
        [Column("initial_orb")]
        public int InitialOrb { get; set; }
    }
}
