/*
 * Row mapping for the enemy table, with an auto-incremented key and string type, icon, element and
 * display fields.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("enemy")]
    public class Enemy : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("enemy_id")]
        public int EnemyId { get; set; }
        
        /// <summary>
        /// The table column is named order, a word SQL reserves, while the property is Order.
        /// </summary>
        [Column("order")]
        public int Order { get; set; }
        
        [Column("enemy_type")]
        public string EnemyType { get; set; }
        
        [Column("icon")]
        public string Icon { get; set; }
        
        [Column("element")]
        public string Element { get; set; }
        
        [Column("display_type")]
        public string DisplayType { get; set; }
    }
}
