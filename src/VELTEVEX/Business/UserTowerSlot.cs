/*
 * Records which tower a player has placed in one slot and whether that slot is unlocked. Both
 * values raise PropertyChanged only on an actual change. The slot also carries references to its
 * TowerSlot table row and its UserTower, plus a session list of towers.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace VELTEVEX.Business
{
    public class UserTowerSlot : INotifyPropertyChanged
    {
        // Fields
        int _TowerId;
        bool _Unlocked;

        // Events
        public event PropertyChangedEventHandler PropertyChanged;

        // Properties
        public int UserTowerSlotId { get; set; }
        public int Slot { get; set; }

        public int TowerId
        {
            get { return _TowerId; }
            set
            {
                // Same-value assignment returns early and raises nothing.
                if (_TowerId == value) return;

                _TowerId = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "TowerId", PropertyChanged);
            }
        }

        public bool Unlocked
        {
            get { return _Unlocked; }
            set
            {
                if (_Unlocked == value) return;

                _Unlocked = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "Unlocked", PropertyChanged);
            }
        }

        // Reference Properties
        public TowerSlot TowerSlot { get; set; }
        /// <summary>
        /// Setting TowerId does not touch this reference; callers must keep the two consistent
        /// themselves.
        /// </summary>
        public UserTower UserTower { get; set; }

        // Session
        public List<UserTower> BuffTowerList { get; set; }
    }
}
