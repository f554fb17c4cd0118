/// <summary>
/// Loads the skeleton data of the enemy with the given id, then starts the given animation, looping
/// it only when loop is true.
/// </summary>
public class EnemyAnimator : SkeletonAnimator
{
    public void Init(int enemyId, string animation, bool loop)
    {
        // For example, enemy 3 loads Resources path
        // "Animations/SkeletonData/Enemy/enemy_3_SkeletonData".
        this.Init("Animations/SkeletonData/Enemy/enemy_" + enemyId +
            "_SkeletonData", string.Empty);

        this.PlayAnimation(animation, loop);
    }
}
