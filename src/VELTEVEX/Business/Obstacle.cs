/*
 * Plain data record for an obstacle definition: an id, the slot it occupies and its health.
 */
namespace VELTEVEX.Business
{
    public class Obstacle
    {
        public Obstacle()
        {
        }

        public int ObstacleId { get; set; }
        public int Slot { get; set; }
        public int Health { get; set; }
    }

}
