// Stand-in for the maker's AppsFlyer service (Melsatra.AppsFlyerService), which sends in-app purchases to AppsFlyer for validation and tracking.
using UnityEngine;
using UnityEngine.Purchasing;

namespace Melsatra
{
    /// <summary>
    /// Logs each purchase it is given.
    /// </summary>
    public class AppsFlyerService
    {
        public class TrackIapEventParams
        {
            public Product Product { get; set; }
            public string Currency { get; set; }
            public string Quantity { get; set; }
            public string Revenue { get; set; }
            public string Sku { get; set; }
        }

        public void ValidateIap(TrackIapEventParams parameters)
        {
            Debug.Log("AppsFlyer: purchase of " + parameters.Sku + " for " + parameters.Revenue + " " + parameters.Currency);
        }
    }
}
