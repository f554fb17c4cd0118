/*
 * Checks that a fresh save gets complete master data. It opens the SQLite database, runs the
 * version check, then reads the general config, initial config, wave, enemy, event and player
 * skill tables through their DAOs. It asserts that rows the gameplay code joins on actually line
 * up across those tables.
 */
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Business;
using VELTEVEX.Models;
using Xunit;

public class MasterDatabaseTests
{
    [Fact]
    public void AFreshSaveGetsTheShippedMasterRowsTheJobsNeed()
    {
        using (new DataFolder())
        {
            var database = new MTDSQLiteDatabaseService();
            database.Connect();
            // CheckVersion runs before any DAO read, so every assertion below sees the tables as
            // they stand after it.
            database.CheckVersion("1.2.0");

            // Every key the code reads, none 0 (a missing key reads as 0).
            var config = GeneralConfigDao.GetAll().ToDictionary(x => x.Key, x => x.Value);
            // config[key] throws KeyNotFoundException for an absent key, so a missing row fails
            // here just as a zero value does.
            string[] keys = { "DefenceUpperBound", "FreeRetryCooldown", "GachaGem", "GachaOrb", "OrbGachaRareUnlockWave",
                "PowerStoneIncrementalCost", "PowerStoneInitialCost", "RetryBonusAmount", "RetryBonusWaveCount",
                "SlotsDamageMultiplierBad", "SlotsDamageMultiplierGood", "SlotsDamageMultiplierSame",
                GeneralConfig.DuplicateCoinCommon, GeneralConfig.DuplicateCoinRare, GeneralConfig.DuplicateCoinEpic,
                GeneralConfig.DuplicateCoinLegendary, GeneralConfig.GemGachaUniqueCount, GeneralConfig.OrbGachaUniqueCount,
                GeneralConfig.PowerStoneMaxLevel, GeneralConfig.PowerStoneMultiplier, GeneralConfig.RemoveTowerMin,
                GeneralConfig.RemoveTowerMax, GeneralConfig.RemoveTowerAdvMin, GeneralConfig.RemoveTowerAdvMax };
            Assert.All(keys, key => Assert.NotEqual(0f, config[key]));
            // The starting orb balance must pay for at least two orb gacha pulls. Single also
            // requires exactly one initial config row.
            Assert.True(InitialConfigDao.GetAll().Single().InitialOrb >= 2 * config["GachaOrb"]);

            // Every enemy of every wave, and the event's enemy, has its stats row for that wave.
            var enemies = EnemyDao.GetAll().ToDictionary(x => x.EnemyId);
            var enemyWaves = EnemyWaveDao.GetAll().ToList();
            int eventEnemyId = EventDao.GetAll().Single().EnemyId;
            foreach (WaveConfig wave in WaveConfigDao.GetAll())
            {
                // Entries ending in "-t" are dropped, and for the rest the part after the last '-'
                // is the enemy id: "3-12" gives 12.
                var enemyIds = wave.EnemySequence.Split(',').Where(x => !x.EndsWith("-t")).Select(x => int.Parse(x.Split('-').Last()));
                Assert.NotEmpty(enemyIds);
                // Appending the event enemy makes every wave also need a stats row for it.
                // enemies[id] throws if the id has no enemy row, and the row must match map, wave,
                // id and the enemy table's type.
                Assert.All(enemyIds.Append(eventEnemyId), id => Assert.Contains(enemyWaves, x => x.MapId == wave.MapId
                    && x.Wave == wave.Wave && x.EnemyId == id && x.EnemyType == enemies[id].EnemyType));
            }

            // The 18 player skills each have a level 1; skill 2 starts free and upgrades with coins.
            var upgrades = PlayerSkillUpgradeDao.GetAll().ToList();
            Assert.All(new[] { 2, 3, 4, 5, 7, 8, 9, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22 },
                id => Assert.Contains(upgrades, x => x.PlayerSkillId == id && x.Level == 1));
            // Single fails if skill 2 has no level-1 row or several.
            Assert.Equal(0, upgrades.Single(x => x.PlayerSkillId == 2 && x.Level == 1).UpgradeCurrencyAmount);
            Assert.Equal("Coin", upgrades.Single(x => x.PlayerSkillId == 2 && x.Level == 2).UpgradeCurrencyType);
            database.Disconnect();
        }
    }
}
