namespace VELTEVEX.Business
{
    /// <summary>
    /// Values for UserBonusman.ActionType: the bonus NPC goes through the same states as the
    /// salesman, so the names are NpcActionType's own.
    /// </summary>
    public class Bonusman : NpcActionType
    {
    }
}
