/*
 * Per-rarity, per-level gacha row: the piece count for that level and separate multipliers for
 * normal, buff and special towers.
 */
namespace VELTEVEX.Business
{
    public class TowerGachaLevel
    {
        public TowerGachaLevel()
        {
        }

        public int TowerGachaLevelId { get; set; }
        public string Rarity { get; set; }
        public int Level { get; set; }
        public int PieceCount { get; set; }
        public float NormalMultiplier { get; set; }
        public float BuffMultiplier { get; set; }
        public float SpecialMultiplier { get; set; }
    }
}
