// Stand-in for the maker's ads service (Melsatra.AdsService), which plays rewarded video ads from the ad networks.
using System;
using UnityEngine;

namespace Melsatra.AdsService
{
    /// <summary>
    /// Every zone has an ad, and every ad reports played at once.
    /// </summary>
    public class AdsService : IAdsService
    {
        public bool HasAds(string zoneId)
        {
            return true;
        }

        public void PlayAd(string zoneId, Action<bool> callback)
        {
            Debug.Log("Ads: played an ad of zone " + zoneId);
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
