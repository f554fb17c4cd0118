/*
 * Row mapping for general_config, a list of key and float value pairs under an auto-incremented
 * id.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("general_config")]
    public class GeneralConfig : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("general_config_id")]
        public int GeneralConfigId { get; set; }
        
        /// <summary>
        /// Key has no unique constraint here.
        /// </summary>
        [Column("key")]
        public string Key { get; set; }
        
        [Column("value")]
        public float Value { get; set; }
    }
}
