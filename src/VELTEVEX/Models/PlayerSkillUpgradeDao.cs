/*
 * Reads the player skill upgrade table, where each row names a PlayerSkillId and Level, and copies
 * its upgrade cost as currency type and amount plus its Amount, Radius, Duration and CooldownTime
 * into PlayerSkillUpgrade objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class PlayerSkillUpgradeDao
    {
		static PlayerSkillUpgrade Map(DB.PlayerSkillUpgrade playerSkillUpgrade) {
			return new PlayerSkillUpgrade {
				PlayerSkillUpgradeId = playerSkillUpgrade.PlayerSkillUpgradeId, PlayerSkillId = playerSkillUpgrade.PlayerSkillId, Level = playerSkillUpgrade.Level, UpgradeCurrencyType = playerSkillUpgrade.UpgradeCurrencyType, UpgradeCurrencyAmount = playerSkillUpgrade.UpgradeCurrencyAmount, Amount = playerSkillUpgrade.Amount, Radius = playerSkillUpgrade.Radius, Duration = playerSkillUpgrade.Duration, CooldownTime = playerSkillUpgrade.CooldownTime
			};
		}

		public static IEnumerable<PlayerSkillUpgrade> GetAll()
		{
			// Rows for all skills come back in one flat sequence; nothing groups them by
			// PlayerSkillId.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.PlayerSkillUpgrade>().ToList().Select(Map);
		}
    }
}
