/*
 * Animation names as string constants for the animators' PlayAnimation; each value equals its
 * field name and has to match an animation in the skeleton data, because the name is looked up
 * there when played.
 */
using UnityEngine;

public class PlayerAnimationType
{
    public const string Idle = "Idle";
    public const string Walk = "Walk";
    public const string Yawn = "Yawn";
    public const string Exclaim = "Exclaim";
    public const string Idea = "Idea";
    public const string Explain = "Explain";
    public const string SkillCast = "SkillCast";
    public const string Panic = "Panic";
    public const string SalesmanEnter = "SalesmanEnter";
    public const string BonusmanEnter = "BonusmanEnter";
    public const string CompleteWave = "CompleteWave";
    public const string LoseWave = "LoseWave";
    public const string Smirk = "Smirk";

    public const string ChestTransitionIn = "ChestTransitionIn";
    public const string ChestThrow = "ChestThrow";
}
