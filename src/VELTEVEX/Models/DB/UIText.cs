/*
 * Maps a ui_text row, a named UI string with one text column per language suffix, under a key that
 * is generated on insert.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("ui_text")]
    public class UIText : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("ui_text_id")]
        public int UITextId { get; set; }

        /// <summary>
        /// The index is not unique, so a lookup by name can return more than one row if duplicate
        /// names are inserted.
        /// </summary>
        [Indexed, Column("ui_text_name")]
        public String UITextName { get; set; }

        [Column("text_en")]
        public String TextEN { get; set; }

        [Column("text_zhtw")]
        public String TextZHTW { get; set; }

        [Column("text_zhcn")]
        public String TextZHCN { get; set; }

        [Column("text_fr")]
        public String TextFR { get; set; }

        [Column("text_ptbr")]
        public String TextPTBR { get; set; }

        [Column("text_jp")]
        public String TextJP { get; set; }

        [Column("text_kr")]
        public String TextKR { get; set; }
    }
}
