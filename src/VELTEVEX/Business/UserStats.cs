/*
 * Player-wide counters and flags. EnabledGameSpeed is the only observable property and raises
 * PropertyChanged on real changes; every other member is a plain property whose changes notify no
 * one.
 */
using System.ComponentModel;

namespace VELTEVEX.Business
{
    public class UserStats : INotifyPropertyChanged
    {
        public UserStats()
        { }
        public event PropertyChangedEventHandler PropertyChanged;

        public int UserStatsId { get; set; }
        public bool UsedCheat { get; set; }

        private bool _EnabledGameSpeed;
        public bool EnabledGameSpeed {
            get
            {
                return _EnabledGameSpeed;
            }
            set
            {
                if (_EnabledGameSpeed == value) return;
                _EnabledGameSpeed = value;
                this.RaisePropertyChanged("EnabledGameSpeed", PropertyChanged);
            }
        }
        /// <summary>
        /// Separate from UserData.RetryCount; nothing in either class keeps the two in step.
        /// </summary>
        public int RetryCount { get; set;}
        public int OrbEarnCount { get; set; }
        public int OrbUseCount { get; set; }
        public int OrbGachaCount { get; set;}
        public int OrbGachaRareCount { get; set; }
        public int GemGachaEpicCount { get; set; }
        /// <summary>
        /// This is a long, unlike the other counters here, which are ints.
        /// </summary>
        public long EnemyKillCount { get; set; }
        public bool EarnFBLoginGem { get; set; }
        public int ShareFBCount { get; set; }
        public bool LogIapAB { get; set; }
        public bool SellerBundleShow {get; set;}
    }
}
