namespace Melsatra.MailService
{
    /// <summary>
    /// The reward type names of mail rewards (MailRewardInfo.RewardType); a game derives from it
    /// to add its own.
    /// </summary>
    public class MailRewardType
    {
    }
}
