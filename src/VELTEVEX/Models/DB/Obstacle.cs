/*
 * Row mapping for the obstacle table, giving an int health for an indexed slot number.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("obstacle")]
    public class Obstacle : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("obstacle_id")]
        public int ObstacleId { get; set; }
        
        [Indexed, Column("slot")]
        public int Slot { get; set; }
        
        [Column("health")]
        public int Health { get; set; }
    }
}
