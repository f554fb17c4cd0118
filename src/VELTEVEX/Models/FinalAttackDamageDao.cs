/*
 * Reads the final attack damage table and copies each row's Level, IceSkillLevel and Damage into a
 * business FinalAttackDamage object.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class FinalAttackDamageDao
    {
		static FinalAttackDamage Map(DB.FinalAttackDamage finalAttackDamage) {
			return new FinalAttackDamage {
				Level = finalAttackDamage.Level, IceSkillLevel = finalAttackDamage.IceSkillLevel, Damage = finalAttackDamage.Damage
			};
		}

		public static IEnumerable<FinalAttackDamage> GetAll()
		{
			// ToList fetches every row at once, but Select stays lazy, so each enumeration of the
			// result runs Map again and builds new objects.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.FinalAttackDamage>().ToList().Select(Map);
		}
    }
}
