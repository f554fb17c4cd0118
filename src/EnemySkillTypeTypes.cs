/// <summary>
/// EnemySkill.EnemySkillType values of the summoning skills.
/// </summary>
public class EnemySkillTypeTypes
{
    public const string Summon = "Summon";
    public const string SummonForward = "SummonForward";
}
