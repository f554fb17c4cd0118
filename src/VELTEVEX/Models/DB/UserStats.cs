/*
 * Maps a user_stats row of counters and boolean flags: cheat and game-speed use, retries, orb
 * earn, use and gacha counts, the epic gem gacha count, kills and share counts.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_stats")]
    public class UserStats : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("user_stats_id")]
        public int UserStatsId { get; set; }

        [Column("used_cheat")]
        public bool UsedCheat { get; set; }

        [Column("enabled_game_speed")]
        public bool EnabledGameSpeed { get; set; }

        /// <summary>
        /// A RetryCount column also exists in user_data; the two live in separate tables, and
        /// nothing in this type keeps them in step.
        /// </summary>
        [Column("retry_count")]
        public int RetryCount { get; set; }

        [Column("orb_earn_count")]
        public int OrbEarnCount { get; set; }

        [Column("orb_use_count")]
        public int OrbUseCount { get; set; }

        [Column("orb_gacha_count")]
        public int OrbGachaCount { get; set; }

        [Column("orb_gacha_rare_count")]
        public int OrbGachaRareCount { get; set; }

		[Column("gem_gacha_epic_count")]
		public int GemGachaEpicCount { get; set; }

        /// <summary>
        /// This is the only long counter here; every other count in this type is an int and tops
        /// out at 2,147,483,647.
        /// </summary>
        [Column("enemy_kill_count")]
        public long EnemyKillCount { get; set; }

        [Column("earn_fb_login_gem")]
        public bool EarnFBLoginGem { get; set; }

        [Column("share_fb_count")]
        public int ShareFBCount { get; set; }

        [Column("log_iap_ab")]
        public bool LogIapAB { get; set; }

        [Column("seller_bundle_show")]
        public bool SellerBundleShow { get; set; }
    }
}
