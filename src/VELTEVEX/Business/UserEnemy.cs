/*
 * Player-side state for one enemy: whether it is unlocked and whether it is flagged new, both
 * observable, plus the Enemy definition object.
 */
using System.ComponentModel;

namespace VELTEVEX.Business {
    public class UserEnemy : INotifyPropertyChanged {
        public UserEnemy()
        { }
        public event PropertyChangedEventHandler PropertyChanged;

        public int EnemyId { get; set; }

        bool _IsUnlocked;
        public bool IsUnlocked {
            get {
                return _IsUnlocked;
            }
            set {
                // IsUnlocked and IsNew both skip equal values, so only a real flip raises
                // PropertyChanged.
                if (_IsUnlocked == value) return;
                _IsUnlocked = value;
                this.RaisePropertyChanged("IsUnlocked", PropertyChanged);
            }
        }

        bool _IsNew;
        public bool IsNew {
            get {
                return _IsNew;
            }
            set {
                if (_IsNew == value) return;
                _IsNew = value;
                this.RaisePropertyChanged("IsNew", PropertyChanged);
            }
        }

        public Enemy Enemy { get; set; }
    }
}
