/// <summary>
/// The first-launch intro on a SkeletonGraphic. Its "finish" event, raised to the callback that
/// IntroPanelView sets, ends the intro.
/// </summary>
public class IntroAnimator : SkeletonAnimator
{
    public void Init()
    {
        this.Init(string.Empty, string.Empty);

        this.PlayAnimation("animation", false);
    }
}
