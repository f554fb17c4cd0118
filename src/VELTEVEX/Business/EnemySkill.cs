namespace VELTEVEX.Business
{
    /// <summary>
    /// One skill of an enemy; EnemySkillType says what it does.
    /// </summary>
    public class EnemySkill
    {
        public EnemySkill()
        {
        }

        public int EnemySkillId { get; set; }
        public int EnemyId { get; set; }
        public string Icon { get; set; }
        public string EnemySkillType { get; set; }
        public float StandbySpeed { get; set; }
        public float Speed { get; set; }
        public float Range { get; set; }
        public float Amount { get; set; }
        public float ImpactRadius { get; set; }
        public int Duration { get; set; }
        public bool HiddenSkill { get; set; }

        /// <summary>
        /// Name of the skill's effect prefab in the effect pool, named like the attack prefabs:
        /// enemy 4 gives "Enemy4Skill".
        /// </summary>
        public string GetSkillPrefabName()
        {
            return "Enemy" + EnemyId + "Skill";
        }
    }
}
