/*
 * One upgrade level of a player skill, keyed by PlayerSkillId and Level. It holds the cost, as a
 * currency-type string and a long amount, and the amount, radius, duration and cooldown values for
 * that level.
 */
namespace VELTEVEX.Business
{
    public class PlayerSkillUpgrade
    {
        public PlayerSkillUpgrade()
        {
        }

        public int PlayerSkillUpgradeId { get; set; }
        public int PlayerSkillId { get; set; }
        public int Level { get; set; }
        public string UpgradeCurrencyType { get; set; }
        public long UpgradeCurrencyAmount { get; set; }
        public float Amount { get; set; }
        public float Radius { get; set; }
        public float Duration { get; set; }
        public int CooldownTime { get; set; }
    }

}
