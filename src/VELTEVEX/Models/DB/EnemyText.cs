/*
 * Row mapping for enemy_text, holding a text for an enemy and text type in seven language columns;
 * the enemy id and the text type are both indexed for lookups.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("enemy_text")]
    public class EnemyText : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("enemy_text_id")]
        public int EnemyTextId { get; set; }
        
        /// <summary>
        /// Each unnamed Indexed attribute gives its own single-column index, not one combined index
        /// over both columns.
        /// </summary>
        [Indexed, Column("enemy_id")]
        public int EnemyId { get; set; }
        
        [Indexed, Column("enemy_text_type")]
        public string EnemyTextType { get; set; }
        
        [Column("text_en")]
        public string TextEN { get; set; }
        
        [Column("text_zhtw")]
        public string TextZHTW { get; set; }
        
        [Column("text_zhcn")]
        public string TextZHCN { get; set; }
        
        [Column("text_fr")]
        public string TextFR { get; set; }
        
        [Column("text_ptbr")]
        public string TextPTBR { get; set; }
        
        [Column("text_jp")]
        public string TextJP { get; set; }
        
        [Column("text_kr")]
        public string TextKR { get; set; }
    }
}
