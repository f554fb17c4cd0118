/*
 * Data row giving a slot number and the order in which it unlocks.
 */
namespace VELTEVEX.Business
{
    public class TowerSlot
    {
        public TowerSlot()
        {
        }

        public int TowerSlotId { get; set; }
        public int Slot { get; set; }
        public int UnlockOrder { get; set; }
    }
}
