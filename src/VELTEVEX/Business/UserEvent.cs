/*
 * Player progress record for one event: KnomesCaught, UltraStoneEarn and LastStartTime stored as a
 * long, with the Event definition object.
 */
namespace VELTEVEX.Business
{
    public class UserEvent
    {
        public UserEvent()
        { }

        public int EventId { get; set; }
        public int KnomesCaught { get; set; }
        public int UltraStoneEarn { get; set; }
        public long LastStartTime { get; set; }

        public Event Event { get; set; }
    }
}
