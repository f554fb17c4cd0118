/*
 * Maps a tower_upgrade row that gives the stats and the upgrade cost for one growth type at one
 * level.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("tower_upgrade")]
    public class TowerUpgrade : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("tower_upgrade_id")]
        public int TowerUpgradeId { get; set; }

        /// <summary>
        /// GrowthType and Level have no index or unique constraint, so the schema itself does not
        /// prevent two rows for the same growth type and level.
        /// </summary>
        [Column("growth_type")]
        public string GrowthType { get; set; }

        [Column("level")]
        public int Level { get; set; }

        [Column("attack")]
        public int Attack { get; set; }

        [Column("buff")]
        public int Buff { get; set; }

        [Column("speed")]
        public float Speed { get; set; }

        [Column("range")]
        public float Range { get; set; }

        [Column("impact_radius")]
        public float ImpactRadius { get; set; }

        [Column("critical_chance")]
        public float CriticialChance { get; set; }

        [Column("upgrade_currency_type")]
        public string UpgradeCurrencyType { get; set; }

        /// <summary>
        /// The cost is a long, so it can go beyond the int maximum of 2,147,483,647.
        /// </summary>
        [Column("upgrade_currency_amount")]
        public long UpgradeCurrencyAmount { get; set; }
    }
}
