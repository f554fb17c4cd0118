/*
 * Registers the store's IAP products with the purchase manager and remembers in player prefs which
 * non-consumable products were bought, so a repeat purchase of one is answered locally instead of
 * going to the store. Callers attach one success, one detail and one failure handler after Init,
 * and purchase or restore through this service.
 */
using System;
using System.Collections.Generic;
using Assets.External.InAppPurchase;
using UnityEngine;
using UnityEngine.Purchasing;

namespace VELTEVEX.Services
{
    public class IAPService
    {
        IAPManager _iapManager;
        UserService _userService;
        private HashSet<string> _boughtBundleSet;
        const string BundleKey = "stored_bundle";

        private Action<string, string, string> _purchaseSuccessAction;
        private Action<Product> _purchaseSuccessDetailAction;
        private Action<string, string> _purchaseFailAction;

        public void Init(UserService userService)
        {
            // Init runs at most once; later calls, even with another user service, are ignored.
            if (_iapManager != null)
            {
                return;
            }
            _iapManager = new IAPManager();
            var items = new List<IAPManager.IAPItem>();

            // It's required to register the purchase in app
            foreach (var x in userService.StoreProductList)
            {
                // Only products with purchase type "IAP" are registered, and each one's Sku serves
                // as both its product id and its Google SKU.
                if (x.PurchaseType == "IAP")
                {
                    var iap = new IAPManager.IAPItem();
                    iap.ProductId = x.Sku;
                    iap.GoogleSku = x.Sku;
                    // These three product types are non-consumable and are the only ones tracked
                    // as owned bundles below; every other IAP is consumable.
                    if (x.ProductType == "Bundle" ||
                        x.ProductType == "GameSpeed" ||
                        x.ProductType == "SellerBundle")
                    {
                        iap.Type = IAPManager.IAPType.NonConsumable;
                    }
                    else
                    {
                        iap.Type = IAPManager.IAPType.Consumable;
                    }
                    items.Add(iap);
                }
            }
            _userService = userService;
            // Subscribed before the manager's Init, so every success the manager reports from then
            // on also passes through bundle tracking.
            _iapManager.PurchaseSuccessCB += RestoreAndroidPacket;
            _iapManager.Init(items, VELTEVEXApplicationDetails.CurrentDetails.AndroidIapKey);
        }

        void RestoreAndroidPacket(string productId, string transactionId, string receipt)
        {
            var storeProduct = _userService.GetStoreProductBySku(productId);

            if (storeProduct.ProductType == "Bundle" ||
                storeProduct.ProductType == "GameSpeed" ||
                storeProduct.ProductType == "SellerBundle")
            {
                AddBundleIdToSet(storeProduct.Sku);
            }

        }

        /// <summary>
        /// Loaded once from player prefs on first use: the stored string is split on commas, so
        /// "a,b" yields the set {a, b}.
        /// </summary>
        private HashSet<string> BoughtBundleSet
        {
            get
            {
                if (_boughtBundleSet == null)
                {
                    _boughtBundleSet = new HashSet<string>();

                    string bundleStr = PlayerPrefs.GetString(BundleKey, null);

                    if (bundleStr != null)
                    {
                        string[] arr = bundleStr.Split(',');
                        foreach (var str in arr)
                        {
                            _boughtBundleSet.Add(str);
                        }
                    }
                }

                return _boughtBundleSet;
            }
        }

        bool HasBoughtBundle(string productId)
        {
                
            return BoughtBundleSet.Contains(productId);
        }

        void AddBundleIdToSet(string productId)
        {
            if (!HasBoughtBundle(productId))
            {
                // The whole set is rewritten each time as one comma-joined string; a duplicate id
                // changes nothing.
                BoughtBundleSet.Add(productId);

                var arr = new string[BoughtBundleSet.Count];
                BoughtBundleSet.CopyTo(arr);

                string str = string.Join(",", arr);
                PlayerPrefs.SetString(BundleKey, str);
            }


        }

        public void Purchase(string productId)
        {
            // An owned bundle skips the store: the success handler is called directly with
            // "android_restore" as transaction and receipt, so AddPurchaseSuccessAction must have
            // been called first.
            if (HasBoughtBundle(productId))
            {
                _purchaseSuccessAction(productId, "android_restore", "android_restore");
                return;
            }
            _iapManager.Purchase(productId);
        }

        public void Restore(Action<bool> restoreCB)
        {
            _iapManager.RestorePurchases(restoreCB);
        }
        public void AddPurchaseSuccessAction(Action<string, string, string> purchaseSuccessAction)
        {
            // Each Add method replaces rather than adds, so this service holds at most one handler
            // per event. The previously stored handler is unsubscribed before the new one is
            // stored and subscribed. These methods need Init to have run.
            _iapManager.PurchaseSuccessCB -= _purchaseSuccessAction;
            _purchaseSuccessAction = purchaseSuccessAction;
            _iapManager.PurchaseSuccessCB += _purchaseSuccessAction;
        }

        public void AddPurchaseSuccessDetailAction(Action<Product> purchaseSuccessDetailAction)
        {
            _iapManager.PurchaseSuccessDetailCB -= _purchaseSuccessDetailAction;
            _purchaseSuccessDetailAction = purchaseSuccessDetailAction;
            _iapManager.PurchaseSuccessDetailCB += _purchaseSuccessDetailAction;
        }

        public void AddPurchaseFailAction(Action<string, string> purchaseFailAction)
        {
            _iapManager.PurchaseFailCB -= _purchaseFailAction;
            _purchaseFailAction = purchaseFailAction;
            _iapManager.PurchaseFailCB += _purchaseFailAction;
        }

        /// <summary>
        /// Unsubscribes the stored handlers but keeps them in their fields, so a later Add call
        /// removes nothing and simply subscribes its new handler.
        /// </summary>
        public void ClearAllDelegate()
        {
            if (_purchaseSuccessAction != null)
            {
                _iapManager.PurchaseSuccessCB -= _purchaseSuccessAction;
            }
            if (_purchaseSuccessDetailAction != null)
            {
                _iapManager.PurchaseSuccessDetailCB -= _purchaseSuccessDetailAction;
            }
            if (_purchaseFailAction != null)
            {
                _iapManager.PurchaseFailCB -= _purchaseFailAction;
            }
        }
    }
}
