using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store page, feedback mail, sprite sizing and the starter-bundle tracking flag.
/// </summary>
public static class Common
{
    private const string StorePageUrl = "http://m.onelink.me/VELTEVEX_LINK_ID";
    private const string SupportMail = "support@gamestudio.example";
    /// <summary>
    /// Set once, on the first launch of an install: only such players are tracked in the bundle
    /// A/B test, so players from older versions keep the old bundle order.
    /// </summary>
    private const string LogIapBundleKey = "log_iap_bundle";

    /// <summary>
    /// Gives the image its sprite's own size, so sprites of different shapes are not stretched
    /// to the previous sprite's box.
    /// </summary>
    public static void AdjustSpriteImage(Image image)
    {
        image.SetNativeSize();
    }

    public static bool CanLogIapBundle()
    {
        return PlayerPrefs.GetInt(LogIapBundleKey, 0) > 0;
    }

    public static void EnableLogIapBundle()
    {
        PlayerPrefs.SetInt(LogIapBundleKey, 1);
    }

    /// <summary>
    /// A mailto link to the support address; the body carries the version and device id that
    /// support asks for.
    /// </summary>
    public static string GetMailMessage()
    {
        string body = "\n\n\nVersion: " + VELTEVEXApplicationDetails.CurrentDetails.ApplicationVersion +
            "\nDevice: " + SystemInfo.deviceUniqueIdentifier;
        return "mailto:" + SupportMail + "?subject=" + Uri.EscapeDataString("VELTEVEX Feedback") +
            "&body=" + Uri.EscapeDataString(body);
    }

    public static void GoToStorePage()
    {
        Application.OpenURL(StorePageUrl);
    }
}
