/*
 * Observable runtime state of a player bonus. BonusType, RemainTime, RemainWave and Amount each
 * raise PropertyChanged through RaisePropertyChanged, but only when the new value differs. The id
 * and LastUpdateTime are plain properties that change silently.
 */
using System.ComponentModel;

namespace VELTEVEX.Business
{
    public class UserBonus : INotifyPropertyChanged
    {
        public UserBonus()
        { }
        public event PropertyChangedEventHandler PropertyChanged;

        public int UserBonusId { get; set; }
        
        private string  _BonusType;
        public string BonusType {
            get {
                return _BonusType;
            }
            set {
                if (_BonusType == value) return;
                _BonusType = value;
                this.RaisePropertyChanged("BonusType", PropertyChanged);
            }
        }

        /// <summary>
        /// RemainTime and RemainWave are separate counters, and each notifies under its own name,
        /// so a listener for one does not hear changes to the other.
        /// </summary>
        private int _RemainTime;
        public int RemainTime {
            get
            {
                return _RemainTime;
            }
            set
            {
                if (_RemainTime == value) return;
                _RemainTime = value;
                this.RaisePropertyChanged("RemainTime", PropertyChanged);
            }
        }

        private int _RemainWave;
        public int RemainWave {
            get
            {
                return _RemainWave;
            }
            set
            {
                if (_RemainWave == value) return;
                _RemainWave = value;
                this.RaisePropertyChanged("RemainWave", PropertyChanged);
            }
        }

        private float _Amount;
        public float Amount {
            get
            {
                return _Amount;
            }
            set
            {
                // This is exact float equality, so a value that differs only by rounding still
                // counts as a change and notifies.
                if (_Amount == value) return;
                _Amount = value;
                this.RaisePropertyChanged("Amount", PropertyChanged);
            }
        }

        public float LastUpdateTime { get; set; }
    }
}
