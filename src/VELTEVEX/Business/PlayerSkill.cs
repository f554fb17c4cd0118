/*
 * Holds the definition of a player skill and the constants used with it. PlayerSkillType values go
 * into PlayerSkill.PlayerSkillType, SkillActionType names the idle, active and cooldown states,
 * and PlayerSkillId gives the fixed numeric ids of individual skills.
 */
namespace VELTEVEX.Business
{
    public class PlayerSkill
    {
        /// <summary>
        /// This is fully qualified because inside this class PlayerSkillType names the string
        /// property, not the constants class.
        /// </summary>
        public const string Active = VELTEVEX.Business.PlayerSkillType.Active;

        public PlayerSkill()
        {
        }

        public int PlayerSkillId { get; set; }
        public int Order { get; set; }
        public string Icon { get; set; }
        public string PlayerSkillType { get; set; }
        public int UnlockWave { get; set; }
        public bool Disabled { get; set; }
    }

    public class PlayerSkillType
    {
        public const string Passive = "Passive";
        public const string Active = "Active";
    }

    public class SkillActionType
    {
        public const string Idle = "Idle";
        public const string Active = "Active";
        public const string Cooldown = "Cooldown";
    }

    /// <summary>
    /// The ids are listed out of order and do not form a contiguous range, so compare against these
    /// constants rather than looping over numbers.
    /// </summary>
    public class PlayerSkillId
    {
        public const int GemChanceBuff = 7;
        public const int TowerSpeedBuff = 5;
        public const int GemTowerSpeedBuff = 13;
        public const int AOEDamage = 2;
        public const int AOEFreeze = 3;
        public const int AOEIgnoreDefence = 16;
        public const int TowerAttackBuff = 4;
        public const int AOESlow = 8;
        public const int AOEDefenceBreak = 9;
        public const int GemTowerAttackBuff = 12;
        public const int GemDoubleTowerAttack = 14;
        public const int GemDoubleCoinDrop = 15;
        public const int GemDoubleGemDrop = 17;
        public const int CoinObstacleLevelUp = 18;
        public const int GemObstacleSummon = 19;
        public const int FireDamageBuff = 20;
        public const int LightningDamageBuff = 21;
        public const int IceDamageBuff = 22;

        /// <summary>
        /// Returns true only for GemObstacleSummon (19); every other id, known or not, returns
        /// false.
        /// </summary>
        public static bool IsUseSkillOnly(int id)
        {
            return id == GemObstacleSummon;
        }
    }

}
