using VELTEVEX.Business;

/// <summary>
/// The player skills cast by the element slots on the boss: the fireball, freeze and thunder
/// skills of PlayerSkillId.
/// </summary>
public enum SkillIdsPlayer
{
    Fire = PlayerSkillId.AOEDamage,
    Ice = PlayerSkillId.AOEFreeze,
    Thunder = PlayerSkillId.AOEIgnoreDefence,
}
