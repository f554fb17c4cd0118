/*
 * Configuration row for a salesman offer: an OfferType string, a coin conversion rate, a coin cost
 * range from MinCoinCost to MaxCoinCost, a Weight and an optional event restriction.
 */
namespace VELTEVEX.Business
{
    public class SalesmanOffer
    {
        public SalesmanOffer()
        {
        }

        public int SalesmanOfferId { get; set; }
        public string OfferType { get; set; }
        public int CoinConversionRate { get; set; }
        public long MinCoinCost { get; set; }
        public long MaxCoinCost { get; set; }
        public int Weight { get; set; }
        public bool EventOnly { get; set; }
        public int EventId { get; set; }
    }

    /// <summary>
    /// String values for SalesmanOffer.OfferType; the property itself accepts any string.
    /// </summary>
    public class OfferType
    {
        public const string Gem = "Gem";
        public const string Orb = "Orb";
        public const string Stone = "Stone";
    }

}
