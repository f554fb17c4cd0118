/*
 * Observable salesman record. ActionType notifies on real changes and takes NpcActionType strings,
 * while the chosen SalesmanOffer and the CostAmount and ReceiveAmount values are plain properties.
 */
using System.ComponentModel;

namespace VELTEVEX.Business {
public class UserSalesman : INotifyPropertyChanged
  {
    /// <summary>
    /// Aliases four of the five NpcActionType values; Active has no alias here.
    /// </summary>
    public const string Come = NpcActionType.Come;
    public const string Leave = NpcActionType.Leave;
    public const string LeaveSadly = NpcActionType.LeaveSadly;
    public const string Cooldown = NpcActionType.Cooldown;

    public UserSalesman()
    { }
    public event PropertyChangedEventHandler PropertyChanged;

    public int UserSalesmanId { get; set; }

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

    public SalesmanOffer SalesmanOffer { get; set; }

    public long CostAmount { get; set; }
    public long ReceiveAmount { get; set; }
  }

    /// <summary>
    /// Action strings used by UserSalesman.ActionType and by UserBonusman's Cooldown alias.
    /// </summary>
    public class NpcActionType
    {
        public const string Come = "Come";
        public const string Active = "Active";
        public const string Leave = "Leave";
        public const string LeaveSadly = "LeaveSadly";
        public const string Cooldown = "Cooldown";
    }
}
