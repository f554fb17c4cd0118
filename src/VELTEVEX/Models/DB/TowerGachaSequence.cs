/*
 * Row mapping for tower_gacha_sequence, pairing an int sequence number with a tower id under an
 * auto-incremented key; Sequence has no index or unique constraint.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("tower_gacha_sequence")]
    public class TowerGachaSequence : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("tower_gacha_sequence_id")]
        public int TowerGachaSequenceId { get; set; }
        
        [Column("sequence")]
        public int Sequence { get; set; }
        
        [Column("tower_id")]
        public int TowerId { get; set; }
    }
}
