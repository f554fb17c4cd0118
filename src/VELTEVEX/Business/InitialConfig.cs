namespace VELTEVEX.Business
{
    /// <summary>
    /// The currencies a new player starts with.
    /// </summary>
    public class InitialConfig
    {
        public InitialConfig()
        {
        }

        public int InitialCoin { get; set; }
        public int InitialGem { get; set; }
        public int InitialOrb { get; set; }
    }
}
