/// <summary>
/// Obstacle skeleton; the stage animations Stage1-4 loop, the hits, breaks and Restore play once.
/// </summary>
public class ObstacleAnimator : SkeletonAnimator
{
    /// <summary>
    /// Keeps the skeleton data on the component and loops the given stage.
    /// </summary>
    public void Init(string animation)
    {
        this.Init(string.Empty, string.Empty);

        this.PlayAnimation(animation, true);
    }
}
