/*
 * Links a store product id to a remaining time and a purchased flag under a generated key;
 * StoreProductId is not indexed, so lookups by product cannot use an index from this type.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_store_product_bundle")]
    public class UserStoreProductBundle : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("user_store_product_bundle_id")]
        public int UserStoreProductBundleId { get; set; }

        [Column("store_product_id")]
        public int StoreProductId { get; set; }

        [Column("remain_time")]
        public int RemainTime { get; set; }

        [Column("purchased")]
        public bool Purchased { get; set; }
    }
}
