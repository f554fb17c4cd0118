/*
 * Reads the store product table and copies seventeen properties of each row, from Order, Name and
 * Sku through purchase cost, bundle values and the Disable flag, into StoreProduct objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class StoreProductDao
    {
		static StoreProduct Map(DB.StoreProduct storeProduct) {
			return new StoreProduct {
				StoreProductId = storeProduct.StoreProductId, Order = storeProduct.Order, Name = storeProduct.Name, ProductType = storeProduct.ProductType, Duration = storeProduct.Duration, Amount = storeProduct.Amount, Factor = storeProduct.Factor, FlagType = storeProduct.FlagType, Description = storeProduct.Description, Sku = storeProduct.Sku, PurchaseType = storeProduct.PurchaseType, PurchaseCost = storeProduct.PurchaseCost, Icon = storeProduct.Icon, BundleDuration = storeProduct.BundleDuration, BundleValue = storeProduct.BundleValue, BundleDiscount = storeProduct.BundleDiscount, Disable = storeProduct.Disable
			};
		}

		public static IEnumerable<StoreProduct> GetAll()
		{
			// Neither Disable nor Order is applied here, so disabled products are still returned
			// and rows stay in query order.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.StoreProduct>().ToList().Select(Map);
		}
    }
}
