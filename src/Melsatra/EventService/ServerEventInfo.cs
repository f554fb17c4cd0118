namespace Melsatra.EventService
{
    /// <summary>
    /// An event as the event server announces it; times are Unix seconds of the server's clock.
    /// </summary>
    public class ServerEventInfo
    {
        public int EventId { get; set; }

        /// <summary>
        /// When the event's offers open.
        /// </summary>
        public long StartBuyTime { get; set; }

        public long EndTime { get; set; }
    }
}
