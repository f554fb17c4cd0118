/*
 * Player progress on one achievement. Only Amount raises PropertyChanged, and Achievement holds
 * the definition object.
 */
using System.ComponentModel;

namespace VELTEVEX.Business {
public class UserAchievement : INotifyPropertyChanged
  {
    public UserAchievement()
    { }
    public event PropertyChangedEventHandler PropertyChanged;

    public int UserAchievementId { get; set; }
    public int AchievementId { get; set; }

    long _Amount;
    public long Amount {
        get {
            return _Amount;
        }
        set {
            // Equal values are skipped, so listeners see only real changes to the count.
            if(_Amount == value) return;
            _Amount = value;
            this.RaisePropertyChanged("Amount", PropertyChanged);
        }
    }

    public Achievement Achievement { get; set; }
  }
}
