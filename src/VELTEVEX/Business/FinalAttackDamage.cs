namespace VELTEVEX.Business
{
    /// <summary>
    /// Damage of the final attack for a level and an ice skill level.
    /// </summary>
    public class FinalAttackDamage
    {
        public FinalAttackDamage()
        {
        }

        public int Level { get; set; }
        public int IceSkillLevel { get; set; }
        public long Damage { get; set; }
    }
}
