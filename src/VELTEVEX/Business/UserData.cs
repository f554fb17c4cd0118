/*
 * Main observable player state: current map and wave, the four currency balances, the game action
 * phase, retry and timer data, damage totals and the selected player skill. Most properties route
 * changes through RaisePropertyChanged with this object's PropertyChanged event, so bound
 * listeners react; the rest are plain auto-properties that change silently. GameActionType lists
 * the strings ActionType takes, and four of them are aliased on UserData.
 */
using System;
using System.ComponentModel;

namespace VELTEVEX.Business
{
    public class UserData : INotifyPropertyChanged
    {
        /// <summary>
        /// Only four of the six GameActionType values are aliased here; WaveActive and WaveLose
        /// must be read from GameActionType itself.
        /// </summary>
        public const string ActionWaitForStart = GameActionType.WaitForStart;
        public const string ActionWaitForNpc = GameActionType.WaitForNpc;
        public const string ActionTowerSetup = GameActionType.TowerSetup;
        public const string ActionFinishMap = GameActionType.FinishMap;

        public UserData()
        { }
        public event PropertyChangedEventHandler PropertyChanged;

        public int UserId { get; set; }
                
        private int _CurrentMapId;
        /// <summary>
        /// There is no equality check, so assigning the same map id still raises PropertyChanged
        /// and listeners run again for an unchanged value. CurrentWave, ActionType and
        /// SelectedPlayerSkill behave the same way.
        /// </summary>
        public int CurrentMapId { get {
                return _CurrentMapId;
            }
            set {
                _CurrentMapId = value;
                this.RaisePropertyChanged("CurrentMapId", PropertyChanged);
            }
        }

        private int _CurrentWave;
        public int CurrentWave {
            get {
                return _CurrentWave;
            }
            set {
                _CurrentWave = value;
                this.RaisePropertyChanged("CurrentWave", PropertyChanged);
            }
        }
        /// <summary>
        /// Plain property, so its changes raise no notification.
        /// </summary>
        public int NextBonusmanWave { get; set; }

        private long _UserCoin;
        /// <summary>
        /// Equal values are skipped: setting UserCoin from 100 to 100 raises nothing, and from 100
        /// to 150 raises one UserCoin notification. UserGem, UserOrb and UserPowerStone follow the
        /// same pattern.
        /// </summary>
        public long UserCoin {
            get {
                return _UserCoin;
            }
            set {
                if (_UserCoin == value)
                    return;
                _UserCoin = value;
                this.RaisePropertyChanged("UserCoin", PropertyChanged);
            }
        }

        private long _UserGem;
        public long UserGem {
            get {
                return _UserGem;
            }
            set {
                if (_UserGem == value)
                    return;
                _UserGem = value;
                this.RaisePropertyChanged("UserGem", PropertyChanged);
            }
        }

        private long _UserOrb;
        public long UserOrb {
            get
            {
                return _UserOrb;
            }
            set
            {
                if (_UserOrb == value)
                    return;
                _UserOrb = value;
                this.RaisePropertyChanged("UserOrb", PropertyChanged);
            }
        }

        private long _UserPowerStone;
        public long UserPowerStone {
            get
            {
                return _UserPowerStone;
            }
            set
            {
                if (_UserPowerStone == value)
                    return;
                _UserPowerStone = value;
                this.RaisePropertyChanged("UserPowerStone", PropertyChanged);
            }
        }

        private string _ActionType;
        /// <summary>
        /// Expected to hold a GameActionType string, but any string is accepted, and every
        /// assignment notifies even if the phase is unchanged.
        /// </summary>
        public string ActionType {
            get {
                return _ActionType;
            }
            set {
                _ActionType = value;
                this.RaisePropertyChanged("ActionType", PropertyChanged);
            }
        }

        /// <summary>
        /// Plain property, separate from UserStats.RetryCount; neither class updates the other.
        /// </summary>
        public int RetryCount { get; set; }

        private int _FreeRetryRemainTime;
        /// <summary>
        /// Notifies only on a real change, unlike RetryCount just above, which is a plain
        /// auto-property.
        /// </summary>
        public int FreeRetryRemainTime {
            get {
                return _FreeRetryRemainTime;
            }
            set {
                if(_FreeRetryRemainTime == value)  return;
                _FreeRetryRemainTime = value;
                this.RaisePropertyChanged("FreeRetryRemainTime", PropertyChanged); 
            }
        }

        /// <summary>
        /// The properties from Inited to EnableAuto are plain state with no change notification, so
        /// observers must re-read them.
        /// </summary>
        public bool Inited { get; set; }
        public DateTime LaunchTime { get; set; }
        public string LaunchVersion { get; set; }
        public float GameTime { get; set; }
        public DateTime SignOutTime { get; set; }
        public DateTime LastFBShare { get; set; }
        public long ElementNormalMaxDamage { get; set; }
        public long ElementHardMaxDamage { get; set; }
        public float LastUpdateTime { get; set; }
        public bool EnableAuto { get; set; }
        
        private bool _HasAchievementReward;
        public bool HasAchievementReward {
            get
            {
                return _HasAchievementReward;
            }
            set {
                if(_HasAchievementReward == value) return;
                _HasAchievementReward = value;
                this.RaisePropertyChanged("HasAchievementReward", PropertyChanged);
            }
        }

        UserPlayerSkill _SelectedPlayerSkill;
        /// <summary>
        /// Holds a reference to a UserPlayerSkill. Reassigning the same object still notifies, and
        /// changes inside that object raise its own PropertyChanged, not this one.
        /// </summary>
        public UserPlayerSkill SelectedPlayerSkill {
            get {
                return _SelectedPlayerSkill;
            }
            set {
                _SelectedPlayerSkill = value;
                this.RaisePropertyChanged("SelectedPlayerSkill", PropertyChanged);
            }
        }

        long _totalDamage;
        /// <summary>
        /// Notifies only on a real change to the running damage total.
        /// </summary>
        public long TotalDamage {
            get {
                return _totalDamage;
            }
            set {
                if(_totalDamage == value) {
                    return;
                }
                _totalDamage = value;
                this.RaisePropertyChanged("TotalDamage", PropertyChanged);
            }
        }

        /// <summary>
        /// Changes only through AssignTempTotalDamage, since the setter is private, and it raises
        /// no notification.
        /// </summary>
        public long TempTotalDamage { get; private set; }
        /// <summary>
        /// Takes a snapshot of the current total. With TotalDamage at 5000, TempTotalDamage becomes
        /// 5000 and stays there while TotalDamage keeps rising, until the next call.
        /// </summary>
        public void AssignTempTotalDamage()
        {
            TempTotalDamage = TotalDamage;
        }

        public int InviteRewardCount { get; set; }    
    }

    /// <summary>
    /// String values for UserData.ActionType.
    /// </summary>
    public class GameActionType
    {
        public const string WaitForStart = "WaitForStart";
        public const string WaitForNpc = "WaitForNpc";
        public const string WaveActive = "WaveActive";
        public const string WaveLose = "WaveLose";
        public const string TowerSetup = "TowerSetup";
        public const string FinishMap = "FinishMap";
    }
}
