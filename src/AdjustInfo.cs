/*
 * Serializable holder for the single Adjust app token kept in plugin settings.
 */
using UnityEngine;
using System;

[Serializable]
public class AdjustInfo
{
    public string AppToken;
}
