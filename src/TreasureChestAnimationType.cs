/*
 * String constants naming the treasure chest animations, each equal to its field name.
 */
using UnityEngine;

public class TreasureChestAnimationType
{
    public const string Idle = "Idle";
    public const string TransitionIn = "TransitionIn";
    public const string TransitionOut = "TransitionOut";
    public const string None = "None";
}
