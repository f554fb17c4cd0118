using System;

namespace Melsatra.AdsService
{
    /// <summary>
    /// Rewarded video ads, by ad zone.
    /// </summary>
    public interface IAdsService
    {
        bool HasAds(string zoneId);

        /// <summary>
        /// The callback gets whether the ad was played through.
        /// </summary>
        void PlayAd(string zoneId, Action<bool> callback);
    }
}
