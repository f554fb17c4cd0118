/*
 * A row that places a TowerId at position Sequence, plus the string names of the three gacha
 * kinds. The sequence row itself does not reference a gacha kind.
 */
namespace VELTEVEX.Business
{
    public class TowerGachaSequence
    {
        public TowerGachaSequence()
        {
        }

        public int TowerGachaSequenceId { get; set; }

        public int Sequence { get; set; }
        public int TowerId { get; set; }
    }

    public class TowerGachaType
    {
        public const string OrbGacha = "OrbGacha";
        public const string OrbGachaRare = "OrbGachaRare";
        public const string GemGachaEpic = "GemGachaEpic";
    }
}
