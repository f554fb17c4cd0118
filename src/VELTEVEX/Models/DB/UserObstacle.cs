/*
 * Maps a user_obstacle row that stores a health value for a slot; Slot is neither indexed nor
 * unique, so two rows can share a slot.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_obstacle")]
    public class UserObstacle : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("user_obstacle_id")]
        public int UserObstacleId { get; set; }

        [Column("slot")]
        public int Slot { get; set; }

        [Column("health")]
        public int Health { get; set; }
    }
}
