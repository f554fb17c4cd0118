/*
 * Contents of a store bundle, tied to a product by StoreProductId: the coin, gem and orb amounts
 * and a TowerId it includes.
 */
namespace VELTEVEX.Business
{
    public class StoreProductBundle
    {
        public StoreProductBundle()
        {
        }

        public int StoreProductBundleId { get; set; }
        public int StoreProductId { get; set; }
        public long CoinAmount { get; set; }
        public long GemAmount { get; set; }
        public int TowerId { get; set; }
        public long OrbAmount { get; set; }
    }

}
