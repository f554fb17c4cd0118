namespace Melsatra.MailService
{
    /// <summary>
    /// A reward attached to a mail: its type (see MailRewardType) and amount or id.
    /// </summary>
    public class MailRewardInfo
    {
        public string RewardType { get; set; }

        public long RewardValue { get; set; }
    }
}
