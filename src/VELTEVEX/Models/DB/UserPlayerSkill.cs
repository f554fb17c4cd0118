/*
 * Stores a player skill's level and unlocked flag under a generated key; PlayerSkillId is indexed
 * but not unique, so the schema allows several rows for one skill.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_player_skill")]
    public class UserPlayerSkill : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("user_player_skill_id")]
        public int UserPlayerSkillId { get; set; }

        [Indexed, Column("player_skill_id")]
        public int PlayerSkillId { get; set; }

        [Column("level")]
        public int Level { get; set; }

        [Column("is_unlocked")]
        public bool IsUnlocked { get; set; }
    }
}
