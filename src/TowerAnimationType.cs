/*
 * String constants for tower animation names passed to the animators' PlayAnimation; each value
 * equals its field name and has to exist in the tower skeleton data.
 */
using UnityEngine;

public class TowerAnimationType
{
    public const string Idle = "Idle";
    public const string IdleBack = "IdleBack";
    public const string IdleUI = "IdleUI";
    public const string Attack = "Attack";
    public const string AttackBack = "AttackBack";
    public const string SkillAttack = "SkillAttack";
    public const string SkillAttackBack = "SkillAttackBack";
    public const string Stunned = "Stunned";
    public const string FrozenStart = "FrozenStart";
    public const string FrozenLoop = "FrozenLoop";
    public const string FrozenEnd = "FrozenEnd";
    public const string Disappear = "Disappear";
}
