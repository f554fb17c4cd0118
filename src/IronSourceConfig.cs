/*
 * Serializable IronSource settings: an app id plus named zone entries, each carrying its own zone
 * id.
 */
using UnityEngine;
using System;

[Serializable]
public class IronSourceInfo
{
    public string AppId;
    public IronSourceZoneInfo[] ZoneInfo;
}

[Serializable]
public class IronSourceZoneInfo
{
    public string Name;
    public string ZoneID;
}
