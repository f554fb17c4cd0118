/*
 * Per-map rate row: for a MapId and an integer RateType, an AppearChance and a stone drop range
 * from StoreDropMin to StoneDropMax.
 */
namespace VELTEVEX.Business
{
    public class UltraEnemyRate
    {
        public UltraEnemyRate()
        {
        }

        public int UltraEnemyRateId { get; set; }
        public int MapId { get; set; }
        public int RateType { get; set; }
        public float AppearChance { get; set; }
        public int StoneDropMin { get; set; }
        public int StoneDropMax { get; set; }
    }

}
