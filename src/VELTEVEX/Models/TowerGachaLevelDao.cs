/*
 * Reads the tower gacha level table and copies each row's Rarity, Level, PieceCount and its
 * normal, buff and special multipliers into TowerGachaLevel objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class TowerGachaLevelDao
    {
		static TowerGachaLevel Map(DB.TowerGachaLevel towerGachaLevel) {
			return new TowerGachaLevel {
				TowerGachaLevelId = towerGachaLevel.TowerGachaLevelId, Rarity = towerGachaLevel.Rarity, Level = towerGachaLevel.Level, PieceCount = towerGachaLevel.PieceCount, NormalMultiplier = towerGachaLevel.NormalMultiplier, BuffMultiplier = towerGachaLevel.BuffMultiplier, SpecialMultiplier = towerGachaLevel.SpecialMultiplier
			};
		}

		public static IEnumerable<TowerGachaLevel> GetAll()
		{
			// Rows for every rarity come back together in query order; no lookup by Rarity and
			// Level is built here.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.TowerGachaLevel>().ToList().Select(Map);
		}
    }
}
