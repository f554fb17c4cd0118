/*
 * Buff effect animation names; the loops are a buff type plus BuffLoop.
 */
using UnityEngine;

public class TowerBuffAnimationType
{
    public const string SpeedBuffLoop = "SpeedBuffLoop";
    public const string AttackBuffLoop = "AttackBuffLoop";
    public const string BuffNone = "BuffNone";
}
