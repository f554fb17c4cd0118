/*
 * Plain data row keyed by MapId and Wave, holding a salesman flag, an enemy sequence string and an
 * orb amount.
 */
namespace VELTEVEX.Business
{
    public class WaveConfig
    {
        // Properties
        public int WaveConfigId { get; set; }

        public int MapId { get; set; }
        public int Wave { get; set; }
        public bool SalesmanAppear { get; set; }
        public string EnemySequence { get; set; }
        public long FirstClearEarnOrb { get; set; }
    }
}
