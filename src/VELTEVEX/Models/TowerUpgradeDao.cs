/*
 * Reads the tower upgrade table and copies each row's GrowthType, Level, stat values and upgrade
 * cost (currency type and amount) into TowerUpgrade objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class TowerUpgradeDao
    {
		static TowerUpgrade Map(DB.TowerUpgrade towerUpgrade) {
			// CriticalChance takes its value from the row's CriticialChance property, so renaming
			// either property means changing this line too.
			return new TowerUpgrade {
				TowerUpgradeId = towerUpgrade.TowerUpgradeId, GrowthType = towerUpgrade.GrowthType, Level = towerUpgrade.Level, Attack = towerUpgrade.Attack, Buff = towerUpgrade.Buff, Speed = towerUpgrade.Speed, Range = towerUpgrade.Range, ImpactRadius = towerUpgrade.ImpactRadius, CriticalChance = towerUpgrade.CriticialChance, UpgradeCurrencyType = towerUpgrade.UpgradeCurrencyType, UpgradeCurrencyAmount = towerUpgrade.UpgradeCurrencyAmount
			};
		}

		public static IEnumerable<TowerUpgrade> GetAll()
		{
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.TowerUpgrade>().ToList().Select(Map);
		}
    }
}
