/*
 * Row mapping for store_product, describing one store entry: display order and name, an indexed
 * product type, effect values, purchase details with a SKU, an icon, bundle fields and a disable
 * flag. StoreProductBundle rows carry a StoreProductId column of the same name.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("store_product")]
    public class StoreProduct : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("store_product_id")]
        public int StoreProductId { get; set; }
        
        [Column("order")]
        public int Order { get; set; }
        
        [Column("name")]
        public string Name { get; set; }
        
        /// <summary>
        /// Indexed, so filtering by product type can use an index.
        /// </summary>
        [Indexed, Column("product_type")]
        public string ProductType { get; set; }
        
        [Column("duration")]
        public int Duration { get; set; }
        
        [Column("amount")]
        public float Amount { get; set; }
        
        [Column("factor")]
        public float Factor { get; set; }
        
        [Column("flag_type")]
        public string FlagType { get; set; }
        
        [Column("description")]
        public string Description { get; set; }
        
        [Column("sku")]
        public string Sku { get; set; }
        
        [Column("purchase_type")]
        public string PurchaseType { get; set; }
        
        /// <summary>
        /// PurchaseCost is a float and PurchaseType a string.
        /// </summary>
        [Column("purchase_cost")]
        public float PurchaseCost { get; set; }
        
        [Column("icon")]
        public string Icon { get; set; }
        
        [Column("bundle_duration")]
        public int BundleDuration { get; set; }
        
        /// <summary>
        /// BundleValue and BundleDiscount are stored as text, not numbers, so any arithmetic on
        /// them needs parsing first.
        /// </summary>
        [Column("bundle_value")]
        public string BundleValue { get; set; }
        
        [Column("bundle_discount")]
        public string BundleDiscount { get; set; }
        
        [Column("disable")]
        public bool Disable { get; set; }
    }
}
