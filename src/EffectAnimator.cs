using System;

/// <summary>
/// One-shot effect skeleton: plays its "animation" once and reports the end, so its owner can
/// despawn it or apply the effect's impact.
/// </summary>
public class EffectAnimator : SkeletonAnimator
{
    public void Init(Action onFinish)
    {
        this.Init(string.Empty, string.Empty);

        this.PlayAnimation("animation", false, onFinish);
    }
}
