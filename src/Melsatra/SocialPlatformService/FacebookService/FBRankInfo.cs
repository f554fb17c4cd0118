namespace Melsatra.SocialPlatformService.FacebookService
{
    /// <summary>
    /// One row of a leaderboard.
    /// </summary>
    public class FBRankInfo
    {
        public int Rank { get; set; }

        public string Name { get; set; }

        public long Score { get; set; }

        /// <summary>
        /// Address of the player's profile picture.
        /// </summary>
        public string ProfileUrl { get; set; }
    }
}
