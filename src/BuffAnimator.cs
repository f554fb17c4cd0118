/// <summary>
/// A buff ring that grows in (BuffStart), loops (BuffLoop) and fades out (BuffEnd); BuffNone
/// shows nothing. The views start it only from BuffNone or BuffEnd and end it only from BuffStart
/// or BuffLoop.
/// </summary>
public class BuffAnimator : SkeletonAnimator
{
    public void Init()
    {
        this.Init(string.Empty, string.Empty);

        this.PlayAnimation("BuffNone", true);
    }

    public void StartBuff()
    {
        this.PlayAnimation("BuffStart");
        this.AppendAnimation("BuffLoop", true);
    }

    public void EndBuff()
    {
        this.PlayAnimation("BuffEnd");
        this.AppendAnimation("BuffNone", true);
    }
}
