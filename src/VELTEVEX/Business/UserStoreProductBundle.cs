/*
 * Player state for one store product bundle. RemainTime and Purchased notify on real changes,
 * while LastUpdateTime, ActiveCountdown and the StoreProduct reference are plain properties.
 */
using System.ComponentModel;

namespace VELTEVEX.Business
{
    public class UserStoreProductBundle : INotifyPropertyChanged
    {
        public UserStoreProductBundle()
        { }
        public event PropertyChangedEventHandler PropertyChanged;

        public int UserStoreProductBundleId { get; set; }
        
        public int StoreProductId { get; set; }

        private int _RemainTime;
        public int RemainTime {
            get
            {
                return _RemainTime;
            }
            set
            {
                // Equal values are skipped, so setting 60 and then 60 raises one notification,
                // while 60 and then 59 raises two.
                if (_RemainTime == value) return;
                _RemainTime = value;
                this.RaisePropertyChanged("RemainTime", PropertyChanged);
            }
        }
        
        bool _Purchased;
        public bool Purchased {
            get {
                return _Purchased;
            }
            set {
                if (_Purchased == value) return;
                _Purchased = value;
                this.RaisePropertyChanged("Purchased", PropertyChanged);
            }
        }

        public float LastUpdateTime { get; set; }

        public StoreProduct StoreProduct { get; set; }

        /// <summary>
        /// Plain flag, so toggling it raises no notification even though RemainTime beside it does.
        /// </summary>
        public bool ActiveCountdown { get; set; }
    }
}
