/*
 * Serializable Vungle settings keeping separate Android and iOS app id strings.
 */
using UnityEngine;
using System;

[Serializable]
public class VungleInfo
{
    public string AndroidAppId;
    public string IOSAppId;
}
