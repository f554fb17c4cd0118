/*
 * Row mapping for enemy_wave, which describes an enemy in one wave of one map: which enemy
 * appears, its combat stats, its summon settings and what it drops. MapId and Wave are separately
 * indexed, so rows can be filtered by either or both.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace VELTEVEX.Models.DB
{
    [Table("enemy_wave")]
    public class EnemyWave : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement, Column("enemy_wave_id")]
        public int EnemyWaveId { get; set; }
        
        [Indexed, Column("map_id")]
        public int MapId { get; set; }
        
        [Indexed, Column("wave")]
        public int Wave { get; set; }
        
        [Column("enemy_type")]
        public string EnemyType { get; set; }
        
        /// <summary>
        /// EnemyId holds an Enemy row id, while EnemyType is stored again here as a string.
        /// </summary>
        [Column("enemy_id")]
        public int EnemyId { get; set; }
        
        /// <summary>
        /// SummonerId and SummonWeight are plain ints with no key or index.
        /// </summary>
        [Column("summoner_id")]
        public int SummonerId { get; set; }
        
        [Column("summon_weight")]
        public int SummonWeight { get; set; }
        
        /// <summary>
        /// Health is a long while Attack and MovementSpeed are ints, so health values can go beyond
        /// the int range.
        /// </summary>
        [Column("health")]
        public long Health { get; set; }
        
        [Column("defence")]
        public float Defence { get; set; }
        
        [Column("movement_speed")]
        public int MovementSpeed { get; set; }
        
        [Column("attack")]
        public int Attack { get; set; }
        
        [Column("speed")]
        public float Speed { get; set; }
        
        [Column("range")]
        public float Range { get; set; }
        
        [Column("hero_action_type")]
        public string HeroActionType { get; set; }
        
        [Column("coin_drop_amount")]
        public int CoinDropAmount { get; set; }
        
        [Column("orb_drop_chance")]
        public float OrbDropChance { get; set; }
        
        [Column("orb_drop_amount")]
        public int OrbDropAmount { get; set; }
        
        [Column("gem_drop_chance")]
        public float GemDropChance { get; set; }
        
        [Column("power_stone_drop")]
        public int PowerStoneDrop { get; set; }
    }
}
