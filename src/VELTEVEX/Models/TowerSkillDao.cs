/*
 * Reads the tower skill table and copies each row's TowerId, skill and AOE types, Speed, Range,
 * ImpactRadius, AttackMultiplier, Amount, Duration, Icon and Element into TowerSkill objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class TowerSkillDao
    {
		static TowerSkill Map(DB.TowerSkill towerSkill) {
			return new TowerSkill {
				TowerId = towerSkill.TowerId, TowerSkillType = towerSkill.TowerSkillType, AOEType = towerSkill.AOEType, Speed = towerSkill.Speed, Range = towerSkill.Range, ImpactRadius = towerSkill.ImpactRadius, AttackMultiplier = towerSkill.AttackMultiplier, Amount = towerSkill.Amount, Duration = towerSkill.Duration, Icon = towerSkill.Icon, Element = towerSkill.Element
			};
		}

		public static IEnumerable<TowerSkill> GetAll()
		{
			// No separate id is copied, so rows are tied to towers only by TowerId, and repeated
			// TowerIds are all kept.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.TowerSkill>().ToList().Select(Map);
		}
    }
}
