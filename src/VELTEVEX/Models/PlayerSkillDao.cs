/*
 * Reads the player skill table and copies each skill's Order, Icon, type, UnlockWave and Disabled
 * flag into PlayerSkill objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class PlayerSkillDao
    {
		static PlayerSkill Map(DB.PlayerSkill playerSkill) {
			return new PlayerSkill {
				PlayerSkillId = playerSkill.PlayerSkillId, Order = playerSkill.Order, Icon = playerSkill.Icon, PlayerSkillType = playerSkill.PlayerSkillType, UnlockWave = playerSkill.UnlockWave, Disabled = playerSkill.Disabled
			};
		}

		public static IEnumerable<PlayerSkill> GetAll()
		{
			// Disabled rows are not filtered out, and rows keep the query's order rather than
			// being sorted by Order.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.PlayerSkill>().ToList().Select(Map);
		}
    }
}
