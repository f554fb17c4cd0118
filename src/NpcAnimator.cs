/// <summary>
/// Salesman and bonus NPC skeleton (Walk, WalkSad, Idle), with the skeleton data on the component.
/// </summary>
public class NpcAnimator : SkeletonAnimator
{
}
