/*
 * Observable bonusman record: ActionType and AdsWatched notify on real changes, while Bonus and
 * Amount are plain properties.
 */
using System.ComponentModel;

namespace VELTEVEX.Business {
public class UserBonusman : INotifyPropertyChanged
  {
    /// <summary>
    /// Only the Cooldown NpcActionType value is aliased here.
    /// </summary>
    public const string Cooldown = NpcActionType.Cooldown;

    public UserBonusman()
    { }
    public event PropertyChangedEventHandler PropertyChanged;

    public int UserBonusmanId { get; set; }
    
    private string _ActionType;
    public string ActionType {
        get {
            return _ActionType;
        }
        set {
            if(_ActionType == value) return;
            _ActionType = value;
            this.RaisePropertyChanged("ActionType", PropertyChanged);
        }
    }

    /// <summary>
    /// The backing field is public, so writing _AdsWatched directly bypasses the equality check and
    /// raises no PropertyChanged. Go through AdsWatched to notify.
    /// </summary>
    public bool _AdsWatched;
    public bool AdsWatched {
        get {
            return _AdsWatched;
        }
        set {
            if (_AdsWatched == value) return;
            _AdsWatched = value;
            this.RaisePropertyChanged("AdsWatched", PropertyChanged);
        }
    }

    public Bonus Bonus { get; set; }
    public long Amount { get; set; }
  }
}
