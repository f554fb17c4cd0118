/*
 * Describes a tower_slot row that pairs a slot number with an unlock order; the key is generated
 * on insert, and Slot is indexed for lookups.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("tower_slot")]
    public class TowerSlot : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("tower_slot_id")]
        public int TowerSlotId { get; set; }

        [Indexed, Column("slot")]
        public int Slot { get; set; }

        [Column("unlock_order")]
        public int UnlockOrder { get; set; }
    }
}
