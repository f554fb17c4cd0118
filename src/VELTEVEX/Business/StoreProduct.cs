/*
 * Store catalogue entry plus the string constant sets it uses. ProductType values go into
 * StoreProduct.ProductType and PurchaseType values into StoreProduct.PurchaseType; each property
 * is a plain string that nothing here validates.
 */
namespace VELTEVEX.Business
{
    public class StoreProduct
    {
        /// <summary>
        /// These are fully qualified because inside this class ProductType is the string property.
        /// Only Bundle and SellerBundle get aliases here.
        /// </summary>
        public const string Bundle = VELTEVEX.Business.ProductType.Bundle;
        public const string SellerBundle = VELTEVEX.Business.ProductType.SellerBundle;

        public StoreProduct()
        {
        }

        public int StoreProductId { get; set; }
        public int Order { get; set; }
        public string Name { get; set; }
        public string ProductType { get; set; }
        public int Duration { get; set; }
        public float Amount { get; set; }
        public float Factor { get; set; }
        public string FlagType { get; set; }
        public string Description { get; set; }
        public string Sku { get; set; }
        public string PurchaseType { get; set; }
        public float PurchaseCost { get; set; }
        public string Icon { get; set; }

        public int BundleDuration { get; set; }
        public string BundleValue { get; set; }
        public string BundleDiscount { get; set; }
        public bool Disable { get; set; }

        public int EventId { get; set; }
    }

    public class PurchaseType
    {
        public const string IAP = "IAP";
        public const string Gem = "Gem";
    }

    /// <summary>
    /// PackageBundle, PowerStone and the rest have no alias on StoreProduct, so refer to them
    /// through this class.
    /// </summary>
    public class ProductType
    {
        public const string Coin = "Coin";
        public const string Gem = "Gem";
        public const string Orb = "Orb";
        public const string Bundle = "Bundle";
        public const string GameSpeed = "GameSpeed";
        public const string Stone = "Stone";
        public const string SellerBundle = "SellerBundle";
        public const string PowerStone = "PowerStone";
        public const string PackageBundle = "PackageBundle";
    }

    public class BannerType
    {
        public const string Popular = "Popular";
        public const string BestValue = "BestValue";
    }
}
