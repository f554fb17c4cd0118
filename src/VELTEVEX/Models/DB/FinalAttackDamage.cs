/*
 * Row mapping for final_attack_damage, keyed by level rather than a generated id, holding a long
 * damage value and an ice skill level.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("final_attack_damage")]
    public class FinalAttackDamage : IDataAccessObject
    {
        [PrimaryKey, Column("level")]
        public int Level { get; set; }
        
        [Column("ice_skill_level")]
        public int IceSkillLevel { get; set; }
        
        [Column("damage")]
        public long Damage { get; set; }
    }
}
