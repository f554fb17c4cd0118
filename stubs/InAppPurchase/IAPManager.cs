// Stand-in for the billing plug-in (Assets.External.InAppPurchase, over Unity IAP): a store that answers unpaid; every purchase fails unless a test lets it pay.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Assets.External.InAppPurchase
{
    // The store answers at once, on the caller's thread.
    public class IAPManager
    {
        public enum IAPType
        {
            Consumable,
            NonConsumable
        }

        public class IAPItem
        {
            public string ProductId { get; set; }
            public string GoogleSku { get; set; }
            public IAPType Type { get; set; }
        }

        // Only a test's own code sets this: then purchases of the products given to Init succeed.
        public static bool StorePays;

        private List<IAPItem> _items = new List<IAPItem>();

        public event Action<string, string, string> PurchaseSuccessCB;
        public event Action<Product> PurchaseSuccessDetailCB;
        public event Action<string, string> PurchaseFailCB;

        public void Init(List<IAPItem> items, string androidKey)
        {
            _items = items;
        }

        public void Purchase(string productId)
        {
            if (!StorePays || !_items.Exists(i => i.ProductId == productId))
            {
                if (PurchaseFailCB != null)
                {
                    PurchaseFailCB(productId, StorePays ? "ProductUnavailable" : "PaymentDeclined");
                }
                return;
            }
            string transactionId = Guid.NewGuid().ToString("N");
            if (PurchaseSuccessCB != null)
            {
                PurchaseSuccessCB(productId, transactionId, "{\"Store\":\"fake\",\"TransactionID\":\"" + transactionId + "\"}");
            }
            if (PurchaseSuccessDetailCB != null)
            {
                PurchaseSuccessDetailCB(new Product(productId));
            }
        }

        // Nothing was bought from this store, so nothing comes back; it answers whether it serves.
        public void RestorePurchases(Action<bool> callback)
        {
            callback(StorePays);
        }
    }
}
