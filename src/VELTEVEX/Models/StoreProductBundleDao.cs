/*
 * Reads the store product bundle table, where each row points to a store product by StoreProductId
 * and holds coin, gem and orb amounts and a TowerId, and copies it into a StoreProductBundle.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class StoreProductBundleDao
    {
		static StoreProductBundle Map(DB.StoreProductBundle storeProductBundle) {
			return new StoreProductBundle {
				StoreProductBundleId = storeProductBundle.StoreProductBundleId, StoreProductId = storeProductBundle.StoreProductId, CoinAmount = storeProductBundle.CoinAmount, GemAmount = storeProductBundle.GemAmount, TowerId = storeProductBundle.TowerId, OrbAmount = storeProductBundle.OrbAmount
			};
		}

		public static IEnumerable<StoreProductBundle> GetAll()
		{
			// Each call queries the table again; nothing is cached.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.StoreProductBundle>().ToList().Select(Map);
		}
    }
}
