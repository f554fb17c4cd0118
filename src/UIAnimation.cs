/*
 * Base for UI animations whose Play by default just calls back immediately.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class UIAnimation : MonoBehaviour
{
    public virtual void Play(Action callback)
    {
        callback();
    }
}
