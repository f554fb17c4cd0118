/*
 * Row mapping for salesman_offer: an offer type, a coin conversion rate, a long coin cost range, a
 * weight and an event-only flag.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("salesman_offer")]
    public class SalesmanOffer : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("salesman_offer_id")]
        public int SalesmanOfferId { get; set; }
        
        [Column("offer_type")]
        public string OfferType { get; set; }
        
        /// <summary>
        /// The table column is spelled coin_converesion_rate, and this attribute must keep that
        /// exact spelling for the property to map.
        /// </summary>
        [Column("coin_converesion_rate")]
        public int CoinConversionRate { get; set; }
        
        [Column("min_coin_cost")]
        public long MinCoinCost { get; set; }
        
        [Column("max_coin_cost")]
        public long MaxCoinCost { get; set; }
        
        [Column("weight")]
        public int Weight { get; set; }
        
        [Column("event_only")]
        public bool EventOnly { get; set; }
    }
}
