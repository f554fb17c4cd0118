/*
 * Maps one row of the tower_skill table onto properties through SQLite4Unity3d attributes, with
 * each Column attribute naming the column that the property reads and writes.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("tower_skill")]
    public class TowerSkill : IDataAccessObject
    {
        /// <summary>
        /// TowerId is the primary key without AutoIncrement, so its value comes from the object
        /// being inserted, and the table holds at most one skill row per tower id.
        /// </summary>
        [PrimaryKey, Column("tower_id")]
        public int TowerId { get; set; }

        [Column("tower_skill_type")]
        public String TowerSkillType { get; set; }

        [Column("aoe_type")]
        public String AOEType { get; set; }

        [Column("range")]
        public float Range { get; set; }

        [Column("speed")]
        public float Speed { get; set; }

        [Column("impact_radius")]
        public float ImpactRadius { get; set; }

        [Column("attack_multiplier")]
        public float AttackMultiplier { get; set; }

        [Column("amount")]
        public float Amount { get; set; }

        [Column("duration")]
        public float Duration { get; set; }

        [Column("icon")]
        public String Icon { get; set; }

        [Column("element")]
        public String Element { get; set; }
    }
}
