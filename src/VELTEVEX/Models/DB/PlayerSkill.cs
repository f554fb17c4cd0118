/*
 * Row mapping for player_skill: display order, icon, a type string, an unlock wave number and a
 * disabled flag.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("player_skill")]
    public class PlayerSkill : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("player_skill_id")]
        public int PlayerSkillId { get; set; }
        
        /// <summary>
        /// Mapped to the column order, a word SQL reserves.
        /// </summary>
        [Column("order")]
        public int Order { get; set; }
        
        [Column("icon")]
        public string Icon { get; set; }
        
        [Column("player_skill_type")]
        public string PlayerSkillType { get; set; }
        
        [Column("unlock_wave")]
        public int UnlockWave { get; set; }
        
        [Column("disabled")]
        public bool Disabled { get; set; }
    }
}
