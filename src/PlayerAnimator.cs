/*
 * Starts a looping animation on init and, while timeScale is zero, steps the SkeletonAnimation by
 * unscaled time so it keeps moving.
 */
using Spine;


using UnityEngine;

public class PlayerAnimator : SkeletonAnimator
{
    public void InitWithAnimation(string animation)
    {
        this.Init(string.Empty, string.Empty);

        this.PlayAnimation(animation, true);
    }

    public void Update()
    {
        if (Time.timeScale == 0.0f && this.SkeletonAnimation != null)
        {
            this.SkeletonAnimation.Update(Time.unscaledDeltaTime);
        }
    }
}
