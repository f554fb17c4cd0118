/*
 * Groups the AdColony, Vungle, Adjust, OneSignal and IronSource settings into one serializable
 * per-platform bundle.
 */
using UnityEngine;
using System;

[Serializable]
public class PluginInfo
{
    public AdColonyInfo AdColonyInfo;
    public VungleInfo VungleInfo;
    public AdjustInfo AdjustInfo;
    public OneSignalInfo OneSignalInfo;
    public IronSourceInfo IronSourceInfo;
}
