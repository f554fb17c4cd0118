/*
 * One level of a growth curve, keyed by GrowthType (the same string Tower.GrowthType holds) and
 * Level. It holds the stat values at that level and an upgrade cost, given as a currency-type
 * string and a long amount.
 */
using System;

namespace VELTEVEX.Business
{
    public class TowerUpgrade
    {
        public TowerUpgrade()
        {
        }

        public int TowerUpgradeId { get; set; }
        public string GrowthType { get; set; }
        public int Level { get; set; }
        public int Attack { get; set; }
        public int Buff { get; set; }
        public float Speed { get; set; }
        public float Range { get; set; }
        public float ImpactRadius { get; set; }
        public float CriticalChance { get; set; }
        public string UpgradeCurrencyType { get; set; }
        public long UpgradeCurrencyAmount { get; set; }
    }

}
