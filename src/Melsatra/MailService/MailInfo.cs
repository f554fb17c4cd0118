using System.Collections.Generic;

namespace Melsatra.MailService
{
    /// <summary>
    /// One mail of the player's mailbox on the mail server.
    /// </summary>
    public class MailInfo
    {
        public int MailId { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public List<MailRewardInfo> RewardList { get; set; }
    }
}
