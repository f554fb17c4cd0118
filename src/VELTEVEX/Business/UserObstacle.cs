/*
 * Live state of an obstacle in a slot: Health and the RestoreTriggerBySkill flag notify listeners,
 * and Obstacle holds the definition.
 */
using System.ComponentModel;

namespace VELTEVEX.Business
{
    public class UserObstacle : INotifyPropertyChanged
    {
        public UserObstacle()
        { }
        public event PropertyChangedEventHandler PropertyChanged;

        public int UserObstacleId { get; set; }
        public int Slot { get; set; }
        
        int _Health;
        public int Health {
            get
            {
                return _Health;
            }
            set
            {
                // Equal values are skipped: Health going from 10 to 10 raises nothing, and from 10
                // to 7 raises one Health notification.
                if (_Health == value) return;
                _Health = value;
                this.RaisePropertyChanged("Health", PropertyChanged);
            }
        }
        
        private bool _restoreTriggerbySkill;
        public bool RestoreTriggerBySkill {
            get {
                return _restoreTriggerbySkill;
            }
            set
            {
                // There is no equality check, so every assignment notifies; setting true twice
                // raises two notifications.
                _restoreTriggerbySkill = value;
                this.RaisePropertyChanged("RestoreTriggerBySkill", PropertyChanged);
            }
        }

        public Obstacle Obstacle { get; set; }  
    }
}
