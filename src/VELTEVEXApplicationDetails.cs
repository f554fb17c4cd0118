/*
 * Extends the application details with an Android IAP key and a PluginInfo for each platform, and
 * gives typed access to the current instance. Every plugin accessor property reads from
 * AndroidPluginInfo; none of them reads IosPluginInfo. DefaultAdZoneKey picks the first IronSource
 * zone id or returns an empty string.
 */
using Melsatra;
using UnityEngine;

[System.Serializable]
public class VELTEVEXApplicationDetails : ApplicationDetails
{
    public string AndroidIapKey;

    public PluginInfo IosPluginInfo;
    public PluginInfo AndroidPluginInfo;

    /// <summary>
    /// Gets the current application details.
    /// </summary>
    /// <value>The application details instance.</value>
    public static new VELTEVEXApplicationDetails CurrentDetails {
        get {
            // The cast throws InvalidCastException if the current base details are some other
            // ApplicationDetails type; a null value passes through as null.
            return (VELTEVEXApplicationDetails)ApplicationDetails.CurrentDetails;
        }
    }

    public AdColonyInfo AdcolonyInfo {
        get {
            // Reads the Android settings, so AndroidPluginInfo must be set before this and the
            // following accessors are used.
            return AndroidPluginInfo.AdColonyInfo;
        }
    }

    public VungleInfo VungleInfo {
        get {
            return AndroidPluginInfo.VungleInfo;
        }
    }

    public AdjustInfo AdjustInfo {
        get {
            return AndroidPluginInfo.AdjustInfo;
        }
    }

    public OneSignalInfo OneSignalInfo {
        get {
            return AndroidPluginInfo.OneSignalInfo;
        }
    }

    public IronSourceInfo IronSourceInfo {
        get {
            return AndroidPluginInfo.IronSourceInfo;
        }
    }

    public string DefaultAdZoneKey {
        get {
            // Needs AndroidPluginInfo, its IronSourceInfo and ZoneInfo to be set; with zones [A,
            // B] it returns A's ZoneID, and with an empty array it returns string.Empty.
            if (this.IronSourceInfo.ZoneInfo.Length > 0) {
                return this.IronSourceInfo.ZoneInfo[0].ZoneID;
            } else {
                return string.Empty;
            }
        }
    }
}
