/*
 * Holds text rows for towers, each with a text type and one text column per language suffix;
 * TowerId and TowerTextType are indexed so that rows can be found by tower and by type.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("tower_text")]
    public class TowerText : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("tower_text_id")]
        public int TowerTextId { get; set; }

        /// <summary>
        /// The index is not unique, so several rows can share a tower id and are told apart by
        /// TowerTextType.
        /// </summary>
        [Indexed, Column("tower_id")]
        public int TowerId { get; set; }

        [Indexed, Column("tower_text_type")]
        public String TowerTextType { get; set; }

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
