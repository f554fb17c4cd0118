/*
 * Records whether an enemy is unlocked and whether it is still flagged new, keyed by the enemy id
 * itself rather than a generated key.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_enemy")]
    public class UserEnemy : IDataAccessObject
    {
        [PrimaryKey, Column("enemy_id")]
        public int EnemyId { get; set; }

        [Column("is_unlocked")]
        public bool IsUnlocked { get; set; }

        [Column("is_new")]
        public bool IsNew { get; set; }
    }
}
