/*
 * Holds one player's record for a single map and wave: a completion count that raises
 * PropertyChanged on change, plus two collect counters that do not notify.
 */
using System.ComponentModel;

namespace VELTEVEX.Business
{
    public class UserWave : INotifyPropertyChanged
    {
        // Fields
        long _CompleteCount;

        // Events
        public event PropertyChangedEventHandler PropertyChanged;

        // Properties
        public int UserWaveId { get; set; } // ID for database

        public int MapId { get; set; }
        public int Wave { get; set; }

        /// <summary>
        /// A long, so the count does not overflow as easily as an int would.
        /// </summary>
        public long CompleteCount
        {
            get { return _CompleteCount; }
            set
            {
                if (_CompleteCount == value) return;

                _CompleteCount = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "CompleteCount", PropertyChanged);
            }
        }

        /// <summary>
        /// Plain auto-properties, so bound views get no update when these change.
        /// </summary>
        public int HeroEnemyCollectCount { get; set; }
        public int SpecialEnemyCollectCount { get; set; }
    }
}
