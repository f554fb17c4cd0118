/*
 * Skill record attached to a tower by TowerId, with the constant sets its string fields take:
 * TowerSkillType for TowerSkillType, AOEType for AOEType, and the element names for Element. Most
 * skill types come in a single-target form and an AOE-prefixed form.
 */
using System;

namespace VELTEVEX.Business
{
    public class TowerSkill
    {
        /// <summary>
        /// These are qualified because TowerSkillType and Element name string properties of this
        /// class. Only the two adjacent buffs and the three elements get aliases here.
        /// </summary>
        public const string AdjacentAttackBuff = VELTEVEX.Business.TowerSkillType.AdjacentAttackBuff;
        public const string AdjacentSpeedBuff = VELTEVEX.Business.TowerSkillType.AdjacentSpeedBuff;
        public const string Fire = VELTEVEX.Business.Element.Fire;
        public const string Ice = VELTEVEX.Business.Element.Ice;
        public const string Lightning = VELTEVEX.Business.Element.Lightning;

        public TowerSkill()
        {
        }

        public int TowerId { get; set; }
        public string TowerSkillType { get; set; }
        /// <summary>
        /// Expected to hold an AOEType value such as None or Circle; the string is not checked
        /// against that list.
        /// </summary>
        public string AOEType { get; set; }
        public float Range { get; set; }
        public float Speed { get; set; }
        public float ImpactRadius { get; set; }
        public float AttackMultiplier { get; set; }
        public float Amount { get; set; }
        public float Duration { get; set; }
        public string Icon { get; set; }
        public string Element { get; set; }
    }

    /// <summary>
    /// TripleShot and the two Adjacent buffs have no AOE-prefixed counterpart in this list.
    /// </summary>
    public class TowerSkillType
    {
        public const string Damage = "Damage";
        public const string AOEDamage = "AOEDamage";
        public const string TripleShot = "TripleShot";
        public const string Stun = "Stun";
        public const string AOEStun = "AOEStun";
        public const string Freeze = "Freeze";
        public const string AOEFreeze = "AOEFreeze";
        public const string Slow = "Slow";
        public const string AOESlow = "AOESlow";
        public const string AdjacentAttackBuff = "AdjacentAttackBuff";
        public const string AdjacentSpeedBuff = "AdjacentSpeedBuff";
        public const string DefenceBreak = "DefenceBreak";
        public const string AOEDefenceBreak = "AOEDefenceBreak";
        public const string HealthPercentage = "HealthPercentage";
        public const string AOEHealthPercentage = "AOEHealthPercentage";
        public const string Burn = "Burn";
        public const string AOEBurn = "AOEBurn";
    }

    public class AOEType
    {
        public const string None = "None";
        public const string Circle = "Circle";
        public const string SurroundCircle = "SurroundCircle";
        public const string ForwardLine = "ForwardLine";
        public const string ForwardSquare = "ForwardSquare";
    }
}
