/*
 * Assigns a tower id to a slot number, together with an unlocked flag; Slot is indexed but not
 * unique, so one slot number can match more than one row.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_tower_slot")]
    public class UserTowerSlot : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("user_tower_slot_id")]
        public int UserTowerSlotId { get; set; }

        [Indexed, Column("slot")]
        public int Slot { get; set; }

        [Column("tower_id")]
        public int TowerId { get; set; }

        [Column("unlocked")]
        public bool Unlocked { get; set; }
    }
}
