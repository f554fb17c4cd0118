/*
 * Serializable AdColony settings: an app id, a secret key and an array of entries pairing a video
 * type with a zone id.
 */
using System;
using UnityEngine;

[Serializable]
public class AdColonyInfo
{
    public string AppId;
    public string SecretKey;
    public AdColonyZoneInfo[] ZoneInfo;
}

[Serializable]
public class AdColonyZoneInfo
{
    public string VideoType;
    public string ZoneId;
}
