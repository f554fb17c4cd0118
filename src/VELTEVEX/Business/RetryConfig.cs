/*
 * Data row pairing a retry count with its gem cost.
 */
namespace VELTEVEX.Business
{
    public class RetryConfig
    {
        public RetryConfig()
        {
        }

        public int RetryCount { get; set; }
        public int GemCost { get; set; }
    }

}
