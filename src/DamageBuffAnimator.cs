/// <summary>
/// Damage-over-time effect on an enemy: loops the animation named after the DamageBuffType
/// (FireRedBuff, FireGreenBuff) until the last such buff ends; BuffNone shows nothing.
/// </summary>
public class DamageBuffAnimator : SkeletonAnimator
{
    private string _currentBuff;

    public void Init()
    {
        this.Init(string.Empty, string.Empty);

        this._currentBuff = null;
        this.PlayAnimation("BuffNone", true);
    }

    /// <summary>
    /// A buff of the type already showing does not restart its loop.
    /// </summary>
    public void StartBuff(string damageBuffType)
    {
        if (this._currentBuff != damageBuffType)
        {
            this._currentBuff = damageBuffType;
            this.PlayAnimation(damageBuffType, true);
        }
    }

    /// <summary>
    /// Called on every refresh with no buff left, so it only acts while a buff shows.
    /// </summary>
    public void EndBuff()
    {
        if (this._currentBuff != null)
        {
            this._currentBuff = null;
            this.PlayAnimation("BuffNone", true);
        }
    }
}
