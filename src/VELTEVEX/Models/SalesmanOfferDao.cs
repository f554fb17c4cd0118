/*
 * Reads the salesman offer table and copies each offer's type, coin conversion rate, coin cost
 * range, Weight and EventOnly flag into SalesmanOffer objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class SalesmanOfferDao
    {
		static SalesmanOffer Map(DB.SalesmanOffer salesmanOffer) {
			return new SalesmanOffer {
				SalesmanOfferId = salesmanOffer.SalesmanOfferId, OfferType = salesmanOffer.OfferType, CoinConversionRate = salesmanOffer.CoinConversionRate, MinCoinCost = salesmanOffer.MinCoinCost, MaxCoinCost = salesmanOffer.MaxCoinCost, Weight = salesmanOffer.Weight, EventOnly = salesmanOffer.EventOnly
			};
		}

		public static IEnumerable<SalesmanOffer> GetAll()
		{
			// EventOnly offers are included, and every value, including MinCoinCost and
			// MaxCoinCost, is copied without checks.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.SalesmanOffer>().ToList().Select(Map);
		}
    }
}
