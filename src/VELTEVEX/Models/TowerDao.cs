/*
 * Reads the tower table and copies each tower's type, rarity, growth type, gacha weight and gacha
 * settings, Element and IgnorePowerStone flag into Tower objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class TowerDao
    {
		static Tower Map(DB.Tower tower) {
			return new Tower {
				TowerId = tower.TowerId, TowerType = tower.TowerType, GachaLevelBonusType = tower.GachaLevelBonusType, GrowthType = tower.GrowthType, Rarity = tower.Rarity, GachaWeight = tower.GachaWeight, BlockGachaType = tower.BlockGachaType, Element = tower.Element, IgnorePowerStone = tower.IgnorePowerStone
			};
		}

		public static IEnumerable<Tower> GetAll()
		{
			// Each call queries the table again, and the results are not cached.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.Tower>().ToList().Select(Map);
		}
    }
}
