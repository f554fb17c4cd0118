/*
 * Maps a user_data row: the current map and wave, four long balances (coin, gem, orb, power
 * stone), retry state, launch and sign-out times, the version string and the damage records. The
 * key is AutoIncrement, and nothing in this type limits the table to one row.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("user_data")]
    public class UserData : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("user_id")]
        public int UserId { get; set; }

        [Column("current_map_id")]
        public int CurrentMapId { get; set; }

        /// <summary>
        /// The balances are long, so they can exceed the int maximum of 2,147,483,647 without
        /// overflowing.
        /// </summary>
        [Column("user_coin")]
        public long UserCoin { get; set; }

        [Column("user_gem")]
        public long UserGem { get; set; }

        [Column("user_orb")]
        public long UserOrb { get; set; }

        [Column("user_power_stone")]
        public long UserPowerStone { get; set; }

        [Column("current_wave")]
        public int CurrentWave { get; set; }

        [Column("action_type")]
        public string ActionType { get; set; }

        [Column("next_bonusman_wave")]
        public int NextBonusmanWave { get; set; }

        [Column("retry_count")]
        public int RetryCount { get; set; }

        [Column("free_retry_remain_time")]
        public int FreeRetryRemainTime { get; set; }

        /// <summary>
        /// On a newly constructed object this is false until something sets it.
        /// </summary>
        [Column("inited")]
        public bool Inited { get; set; }

        /// <summary>
        /// DateTime is a value type, so an instance whose time was never set holds
        /// default(DateTime), which is DateTime.MinValue, and never null.
        /// </summary>
        [Column("launch_time")]
        public DateTime LaunchTime { get; set; }

        [Column("launch_version")]
        public string LaunchVersion { get; set; }

        [Column("game_time")]
        public float GameTime { get; set; }

        [Column("sign_out_time")]
        public DateTime SignOutTime { get; set; }

        [Column("last_fb_share")]
        public DateTime LastFBShare { get; set; }

        [Column("element_normal_max_damage")]
        public long ElementNormalMaxDamage { get; set; }

        [Column("element_hard_max_damage")]
        public long ElementHardMaxDamage { get; set; }

        [Column("total_damage")]
        public long TotalDamage { get; set; }

        [Column("invite_reward_count")]
        public int InviteRewardCount { get; set; }
    }
}
