/*
 * Serializable OneSignal settings holding an app id and a Google project id.
 */
using UnityEngine;
using System;

[Serializable]
public class OneSignalInfo
{
    public string AppId;
    public string GoogleProjectId;
}
