/*
 * Holds one player's progress for one tower: level, extra level, gacha level, piece count, a new
 * flag and a currency amount. Each of these raises PropertyChanged through
 * PropertyChangedExtensions only when its value actually changes, so bound views can refresh.
 * Derived values (TotalLevel, IsOwned, IsEpiphany, BuffValue) are computed on every read and raise
 * no notification of their own. BuffValue reads three table references, so TowerSkill,
 * CurrentTowerUpgrade and CurrentTowerGachaLevel must all be assigned before it is read.
 * DescendingSort returns a comparer keyed on Tower.TowerId.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace VELTEVEX.Business
{
    public class UserTower : INotifyPropertyChanged
    {
        // Fields
        int _Level;
        int _extraLevel;
        int _GachaLevel;
        int _PieceCount;
        bool _IsNew;
        int _ultraCurrency;
        /// <summary>
        /// Starts true, so a new instance can be selected until something sets CanSelect to false.
        /// </summary>
        bool _canSelect = true;
        TowerUpgrade _NextTowerUpgrade;

        // Events
        public event PropertyChangedEventHandler PropertyChanged;

        // Properties
        public int TowerId { get; set; }

        public int Level
        {
            get { return _Level; }
            set
            {
                // Assigning the value already held returns early, so no PropertyChanged is raised
                // for it.
                if (_Level == value) return;

                _Level = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "Level", PropertyChanged);
            }
        }

        public int ExtraLevel
        {
            get { return _extraLevel; }
            set
            {
                if (_extraLevel == value) return;

                _extraLevel = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "ExtraLevel", PropertyChanged);
            }
        }

        public int TotalLevel
        {
            // Sum of both levels, e.g. Level 5 and ExtraLevel 2 give 7; changing either raises
            // only that property's own event, not one for TotalLevel.
            get { return ExtraLevel + Level; }
        }

        public int GachaLevel
        {
            get { return _GachaLevel; }
            set
            {
                if (_GachaLevel == value) return;

                _GachaLevel = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "GachaLevel", PropertyChanged);
            }
        }

        public int PieceCount
        {
            get { return _PieceCount; }
            set
            {
                if (_PieceCount == value) return;

                _PieceCount = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "PieceCount", PropertyChanged);
            }
        }

        public bool IsNew
        {
            get { return _IsNew; }
            set
            {
                if (_IsNew == value) return;

                _IsNew = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "IsNew", PropertyChanged);
            }
        }

        public bool IsOwned
        {
            // A GachaLevel of 0 or below means the tower is not owned.
            get { return GachaLevel > 0; }
        }

        public int UltraCurrency
        {
            get { return _ultraCurrency; }
            set
            {
                if (_ultraCurrency == value) return;

                _ultraCurrency = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "UltraCurrency", PropertyChanged);
            }
        }

        // Reference Properties
        // Table
        public Tower Tower { get; set; }
        /// <summary>
        /// Plain auto-property, so replacing it raises no notification, unlike NextTowerUpgrade.
        /// </summary>
        public TowerUpgrade CurrentTowerUpgrade { get; set; }

        public TowerUpgrade NextTowerUpgrade
        {
            get { return _NextTowerUpgrade; }
            set
            {
                // No equality guard here, so even reassigning the same reference raises
                // PropertyChanged.
                _NextTowerUpgrade = value;
                PropertyChangedExtensions.RaisePropertyChanged(this, "NextTowerUpgrade", PropertyChanged);
            }
        }

        public TowerSkill TowerSkill { get; set; }
        public TowerGachaLevel CurrentTowerGachaLevel { get; set; }
        public TowerGachaLevel NextTowerGachaLevel { get; set; }

        // Session
        public bool TowerBuffActive { get; set; }
        public float BuffValue
        {
            // Product of three factors, e.g. 1.5 × 2 × 1.2 = 3.6; any of the three references
            // being null throws NullReferenceException.
            get { return TowerSkill.AttackMultiplier * CurrentTowerUpgrade.Buff * CurrentTowerGachaLevel.BuffMultiplier; }
        }

        public bool IsEpiphany
        {
            // True as soon as any extra level is held, e.g. ExtraLevel 1.
            get { return ExtraLevel > 0; }
        }

        // Check can select or not
        public bool CanSelect
        {
            // Plain backing field with no PropertyChanged, so views bound to CanSelect are not
            // told when it changes.
            get { return _canSelect; }
            set { _canSelect = value; }
        }

        // Sort
        public static IComparer<UserTower> DescendingSort()
        {
            // The comparer orders by Tower.TowerId with smaller ids first, and it reads the Tower
            // reference rather than this object's TowerId property.
            return new UserTowerDescendingSort();
        }
    }
}
