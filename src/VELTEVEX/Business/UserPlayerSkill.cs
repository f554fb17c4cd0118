/*
 * Player-owned state of one player skill. Level, ActionType and IsUnlocked raise PropertyChanged
 * on real changes. PlayerSkill and the current and next PlayerSkillUpgrade rows are plain
 * references that change silently.
 */
using System.ComponentModel;

namespace VELTEVEX.Business {
public class UserPlayerSkill : INotifyPropertyChanged
  {
    /// <summary>
    /// Aliases of the SkillActionType values that ActionType is expected to hold; any other string
    /// is also accepted.
    /// </summary>
    public const string Idle = SkillActionType.Idle;
    public const string Active = SkillActionType.Active;
    public const string Cooldown = SkillActionType.Cooldown;

    public UserPlayerSkill()
    { }
    public event PropertyChangedEventHandler PropertyChanged;

    public int UserPlayerSkillId { get; set; }
    public int PlayerSkillId { get; set; }

    int _Level;
    public int Level {
        get {
            return _Level;
        }
        set {
            if(_Level == value) return;
            _Level = value;
            this.RaisePropertyChanged("Level", PropertyChanged);
        }
    }
    
    public float LastUpdateTime { get; set; }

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
    
    public PlayerSkill PlayerSkill { get; set; }
    /// <summary>
    /// The Level setter leaves these two rows untouched, so they keep pointing at whatever was last
    /// assigned.
    /// </summary>
    public PlayerSkillUpgrade CurrentPlayerSkillUpgrade { get; set; }
    public PlayerSkillUpgrade NextPlayerSkillUpgrade { get; set; }

    private bool _IsUnlocked;
    public bool IsUnlocked {
        get {
            return _IsUnlocked;
        }
        set {
            if( _IsUnlocked == value ) {
                return;
            }
            _IsUnlocked = value;
            this.RaisePropertyChanged("IsUnlocked", PropertyChanged);
        }
    }

    /// <summary>
    /// Shows only PlayerSkillId, for example [UserPlayerSkill: PlayerSkillId=7].
    /// </summary>
    public override string ToString()
    {
        return string.Format ("[UserPlayerSkill: PlayerSkillId={0}]", PlayerSkillId);
    }
  }
}
