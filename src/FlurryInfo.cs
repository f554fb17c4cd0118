/*
 * Serializable holder for a single Flurry app key string.
 */
using UnityEngine;
using System;

[Serializable]
public class FlurryInfo
{
    public string AppKey;
}
