using System.Collections.Generic;
using System.Linq;

namespace VELTEVEX.Business
{
    /// <summary>
    /// Static enemy definition; per-wave stats are in EnemyWave. Its skills are added after loading.
    /// </summary>
    public class Enemy
    {
        /// <summary>
        /// The EnemyType of the enemies that never walk.
        /// </summary>
        public const string EnemyTypeStatic = "Static";

        public Enemy()
        {
        }

        public int EnemyId { get; set; }
        public int Order { get; set; }
        public string EnemyType { get; set; }
        public string Icon { get; set; }
        public string Element { get; set; }
        public string DisplayType { get; set; }

        private List<EnemySkill> _enemySkillList = new List<EnemySkill>();

        /// <summary>
        /// The skill shown for this enemy: its first one that is not hidden, or null.
        /// </summary>
        public EnemySkill EnemySkill {
            get {
                return _enemySkillList.FirstOrDefault(x => !x.HiddenSkill);
            }
        }

        public void AddEnemySkill(EnemySkill enemySkill)
        {
            _enemySkillList.Add(enemySkill);
        }

        /// <summary>
        /// The skill the enemy uses in battle: a hidden skill when it has one, else the shown one.
        /// </summary>
        public EnemySkill GetActiveSkill()
        {
            return _enemySkillList.FirstOrDefault(x => x.HiddenSkill) ?? EnemySkill;
        }
    }
}
