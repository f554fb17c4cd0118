/*
 * Row mapping for store_product_bundle, listing long coin, gem and orb amounts and a tower id
 * under a store product id.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("store_product_bundle")]
    public class StoreProductBundle : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("store_product_bundle_id")]
        public int StoreProductBundleId { get; set; }
        
        [Column("store_product_id")]
        public int StoreProductId { get; set; }
        
        /// <summary>
        /// Only CoinAmount is indexed; StoreProductId has no index.
        /// </summary>
        [Indexed, Column("coin_amount")]
        public long CoinAmount { get; set; }
        
        [Column("gem_amount")]
        public long GemAmount { get; set; }
        
        [Column("tower_id")]
        public int TowerId { get; set; }
        
        [Column("orb_amount")]
        public long OrbAmount { get; set; }
    }
}
