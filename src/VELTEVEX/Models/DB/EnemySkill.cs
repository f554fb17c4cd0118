/*
 * Row mapping for the enemy_skill table; each row carries an EnemyId, and since that column is
 * neither key nor unique, one enemy id can appear on several rows.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("enemy_skill")]
    public class EnemySkill : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("enemy_skill_id")]
        public int EnemySkillId { get; set; }
        
        /// <summary>
        /// Holds the enemy_id of an Enemy row; no index is declared on it here.
        /// </summary>
        [Column("enemy_id")]
        public int EnemyId { get; set; }
        
        [Column("icon")]
        public string Icon { get; set; }
        
        [Column("enemy_skill_type")]
        public string EnemySkillType { get; set; }
        
        [Column("standby_speed")]
        public float StandbySpeed { get; set; }
        
        [Column("speed")]
        public float Speed { get; set; }
        
        [Column("range")]
        public float Range { get; set; }
        
        [Column("amount")]
        public float Amount { get; set; }
        
        [Column("impact_radius")]
        public float ImpactRadius { get; set; }
        
        /// <summary>
        /// Duration is an int, while the speed, range, amount and radius fields are floats.
        /// </summary>
        [Column("duration")]
        public int Duration { get; set; }
        
        [Column("hidden_skill")]
        public bool HiddenSkill { get; set; }
    }
}
