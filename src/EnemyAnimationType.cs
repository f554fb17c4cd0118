/// <summary>
/// Base of the enemy animation name sets (ElementAnimationType, StaticEnemyAnimationType). The
/// common enemy animations are named in the views, e.g. GetAnimationName("Walk").
/// </summary>
public class EnemyAnimationType
{
}
