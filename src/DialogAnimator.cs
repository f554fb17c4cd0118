/// <summary>
/// The talking head of the NPC dialog panels. The panels take their buttons only while Explain
/// plays, and end it with ExplainEnd.
/// </summary>
public class DialogAnimator : SkeletonAnimator
{
    public void Init()
    {
        this.Init(string.Empty, string.Empty);

        this.PlayAnimation("Explain", true);
    }
}
