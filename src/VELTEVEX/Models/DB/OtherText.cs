/*
 * Row mapping for other_text, where each row has an indexed text type, an indexed reference id and
 * the same seven language columns as enemy_text.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("other_text")]
    public class OtherText : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("other_text_id")]
        public int OtherTextId { get; set; }
        
        [Indexed, Column("other_text_type")]
        public string OtherTextType { get; set; }
        
        /// <summary>
        /// No foreign key is declared, so the ORM does not check ReferenceId against any table.
        /// </summary>
        [Indexed, Column("reference_id")]
        public int ReferenceId { get; set; }
        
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
