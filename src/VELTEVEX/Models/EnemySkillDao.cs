/*
 * Reads all enemy skill rows through the static Connection and copies each one, field by field,
 * into the business EnemySkill type.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Business;

namespace VELTEVEX.Models
{
    public static class EnemySkillDao
    {
		static EnemySkill Map (Models.DB.EnemySkill enemySkill)
		{
			return new EnemySkill() {
				EnemySkillId = enemySkill.EnemySkillId,
                EnemyId = enemySkill.EnemyId,
				Icon = enemySkill.Icon,
				EnemySkillType = enemySkill.EnemySkillType,
				StandbySpeed = enemySkill.StandbySpeed,
				Speed = enemySkill.Speed,
				Range = enemySkill.Range,
				Amount = enemySkill.Amount,
				ImpactRadius = enemySkill.ImpactRadius,
                Duration = enemySkill.Duration,
                HiddenSkill = enemySkill.HiddenSkill,
			};
		} 

        public static IEnumerable<EnemySkill> GetAll ()
        {
            // An empty table gives an empty sequence; the rows are fetched when GetAll is called,
            // but mapping runs only as the result is enumerated, and again on each enumeration.
            return IDataAccessObjectExtensionMethods.Connection.Table<Models.DB.EnemySkill> ().ToList ().Select (Map);
        }
    }
}
