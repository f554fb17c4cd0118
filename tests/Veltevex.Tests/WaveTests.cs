/*
 * Checks playing, losing, retrying and time-warping waves through IUserService and the panel
 * views. PlayWave does what the map and enemy views would do for one wave: it pays and counts each
 * kill, gives the first-clear orbs and completes the wave. The retry tests read the bonus damage
 * and the free-retry cooldown after panel clicks and after frames run. Tests that quit reload the
 * same folder to check which action state the restart leaves.
 */
using System.Linq;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Services;
using VELTEVEX.Views;
using Xunit;

/// <summary>
/// J3 Play a wave, J4 Lose wave / retry / time warp.
/// </summary>
public class WaveTests
{
    /// <summary>
    /// What MapView and EnemyView do for one wave: the wave's enemies from its sequence, each kill
    /// paid and counted, the first-clear orbs of the overlay, then CompleteWave.
    /// </summary>
    private static void PlayWave(GameSession game)
    {
        IUserService userService = game.UserService;
        MapView mapView = game.Root.ViewManager.MapView;
        // What MapView.Init sets before it needs the scene's waypoints.
        mapView.UserData = userService.UserData;
        // Builds WaveNodeList from the current wave's enemy sequence, which the loop below reads.
        mapView.ParseEnemySequence();
        // Nodes with no enemies are skipped; each enemy in the other nodes is one kill.
        foreach (WaveNode waveNode in mapView.WaveNodeList.Where(x => x.EnemyCount > 0))
        {
            for (int i = 0; i < waveNode.EnemyCount; i++)
            {
                userService.UpdateAchievementAmount("KillEnemy", 1);
                userService.UpdateEnemyKillCount(1);
                // The coins for a kill depend on the node's EnemyWave.
                userService.EnemyEarnCoin(waveNode.EnemyWave);
            }
        }
        // Gives the orbs for a first clear before completing the wave.
        userService.EarnOrb(userService.GetClearWaveEarnOrb());
        userService.CompleteWave();
    }

    [Fact]
    public void ClearingAWavePaysTheKillsAndTheFirstClearOrbsAndStartsTheNext()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            CloudSaveTests.FinishTutorial(userService);
            UserData userData = userService.UserData;
            // Wave 2: clearing waves 1, 6, 11... draws the bonusman's wave at random, which may be
            // the next one.
            userData.CurrentWave = 2;
            long coin = userData.UserCoin;
            long orb = userData.UserOrb;
            // The wave must be active for CompleteWave to move on to the next one.
            userService.UpdateGameAction(GameActionType.WaveActive);

            PlayWave(game);

            // Worked example: wave 2 has 5 enemies worth 5 coins each, for 25 coins, and its first
            // clear gives 20 orbs.
            Assert.Equal(5, game.Root.ViewManager.MapView.WaveNodeList.Sum(x => x.EnemyCount));
            Assert.Equal(coin + 5 * 5, userData.UserCoin);
            Assert.Equal(orb + 20, userData.UserOrb);
            Assert.Equal(3, userData.CurrentWave);
            Assert.Equal(GameActionType.WaveActive, userData.ActionType);
            Assert.Equal(1, userService.GetUserWave(1, 2).CompleteCount);
            Assert.Equal(5, userService.UserStats.EnemyKillCount);
            Assert.Equal(5, userService.UserAchievementList.First(x => x.Achievement.AchievementType == "KillEnemy").Amount);
            Assert.Equal(1, userService.UserAchievementList.First(x => x.Achievement.AchievementType == "CompleteWave").Amount);
            // Clearing wave 2 also unlocks player skill 2.
            Assert.True(userService.GetUserPlayerSkill(2).IsUnlocked);
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                Assert.Equal(coin + 25, again.UserService.UserData.UserCoin);
                Assert.Equal(3, again.UserService.UserData.CurrentWave);
                // A restart keeps the wave and coins but waits for the player to start instead of
                // resuming the active wave.
                Assert.Equal(GameActionType.WaitForStart, again.UserService.UserData.ActionType);
                Assert.Equal(1, again.UserService.GetUserWave(1, 2).CompleteCount);
            }
        }
    }

    [Fact]
    public void ALostWaveIsRetriedForGemsWithTheDamageBonus()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            ViewManager viewManager = game.Root.ViewManager;
            UserData userData = userService.UserData;
            // What MapView.Init sets before it needs the scene's waypoints.
            viewManager.MapView.UserData = userData;
            userService.UpdateGameAction(GameActionType.WaveActive);
            long gem = userData.UserGem;

            // Losing the first wave sets a new record, so the lose panel shows the record text.
            userService.LoseWave();
            viewManager.ShowLoseWavePanel();
            Assert.True(viewManager.LoseWavePanelView.NewRecordText.gameObject.activeSelf);
            viewManager.LoseWavePanelView.OnTryAgainButtonClick();
            TryAgainPanelView tryAgain = viewManager.TryAgainPanelView;
            Assert.True(tryAgain.TryAgainFreeButton.gameObject.activeSelf);
            // The free retry is offered, and the gem retry costs 10.
            Assert.Equal("10", tryAgain.TryAgainGemCostText.text);
            // The gem retry spends 10 gems, keeps wave 1, reactivates it and grants a 0.2 damage
            // bonus.
            tryAgain.OnTryAgainGemButtonClick();

            Assert.Equal(gem - 10, userData.UserGem);
            Assert.Equal(1, userData.CurrentWave);
            Assert.Equal(1, userService.GetUserMap(1).WaveRecord);
            Assert.Equal(GameActionType.WaveActive, userData.ActionType);
            Assert.Equal(0.2f, userService.UserBonusDamage, 3);
            Assert.False(viewManager.LoseWavePanelView.IsShowing());
        }
    }

    [Fact]
    public void RetryBonusLastsItsWavesAndTheFreeRetryWaitsForItsCooldown()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            ViewManager viewManager = game.Root.ViewManager;
            TryAgainPanelView tryAgain = viewManager.TryAgainPanelView;
            UserData userData = userService.UserData;
            // What MapView.Init sets before it needs the scene's waypoints.
            viewManager.MapView.UserData = userData;
            CloudSaveTests.FinishTutorial(userService);
            userService.UpdateGameAction(GameActionType.WaveActive);
            userService.LoseWave();
            tryAgain.Show();
            tryAgain.Init();
            // The free retry starts the 300-second cooldown and grants the same 0.2 bonus.
            tryAgain.OnTryAgainFreeButtonClick();

            Assert.Equal(300, userData.FreeRetryRemainTime);
            Assert.Equal(0.2f, userService.UserBonusDamage, 3);
            userService.CompleteWave();
            userService.CompleteWave();
            // The bonus lasts through two completed waves and is gone after the third, which
            // leaves the game on wave 4.
            Assert.Equal(0.2f, userService.UserBonusDamage, 3);
            userService.CompleteWave();
            Assert.Equal(0f, userService.UserBonusDamage);
            Assert.Equal(4, userData.CurrentWave);

            game.Run(5f);
            // Five seconds of play take the cooldown to about 295, so the panel hides the free
            // retry and offers the video and gem retries.
            Assert.InRange(userData.FreeRetryRemainTime, 294, 296);
            userService.LoseWave();
            tryAgain.Show();
            tryAgain.Init();
            Assert.False(tryAgain.TryAgainFreeButton.gameObject.activeSelf);
            Assert.True(tryAgain.TryAgainVideoButton.gameObject.activeSelf);
            Assert.True(tryAgain.TryAgainGemButton.gameObject.activeSelf);
            // With one second left, two seconds of play bring the cooldown to 0; the free button
            // is then shown and the gem button hidden.
            userData.FreeRetryRemainTime = 1;
            game.Run(2f);
            Assert.Equal(0, userData.FreeRetryRemainTime);
            Assert.True(tryAgain.TryAgainFreeButton.gameObject.activeSelf);
            Assert.False(tryAgain.TryAgainGemButton.gameObject.activeSelf);
        }
    }

    [Fact]
    public void TimeWarpGoesBackToTheLastCheckpointAndALostWaveIsStillLostAfterARestart()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            TimeWarpPanelView timeWarp = game.Root.ViewManager.TimeWarpPanelView;
            UserData userData = userService.UserData;
            CloudSaveTests.FinishTutorial(userService);
            // Pairs of wave and expected last checkpoint: waves 1 to 10 go back to 1, 11 to 20 to
            // 11, and 21 onwards to 21.
            foreach (int[] waveAndCheckpoint in new[] { new[] { 9, 1 }, new[] { 10, 1 }, new[] { 11, 11 }, new[] { 20, 11 }, new[] { 23, 21 } })
            {
                userData.CurrentWave = waveAndCheckpoint[0];
                timeWarp.Init();
                Assert.Equal(string.Format(userService.GetUIText("WaveText"), waveAndCheckpoint[1]), timeWarp.LastCheckPointText.text);
                // The first-wave button is shown only when the checkpoint is past wave 1; the map
                // button is hidden in every case.
                Assert.Equal(waveAndCheckpoint[1] > 1, timeWarp.FirstWaveButton.gameObject.activeSelf);
                Assert.False(timeWarp.SelectMapButton.gameObject.activeSelf);
            }

            userData.CurrentWave = 14;
            userService.UpdateGameAction(GameActionType.WaveActive);
            userService.LoseWave();
            timeWarp.Init();
            // Records wave 14 before the warp, so the record stays 14 after going back to 11.
            userService.CheckUpdateWaveRecord();
            // Warping back sets the wave to 11, puts the game in tower setup and clears the bonus
            // damage.
            userService.Retry(11, false);
            Assert.Equal(11, userData.CurrentWave);
            Assert.Equal(14, userService.GetUserMap(1).WaveRecord);
            Assert.Equal(GameActionType.TowerSetup, userData.ActionType);
            Assert.Equal(0f, userService.UserBonusDamage);

            userService.UpdateGameAction(GameActionType.WaveActive);
            userService.LoseWave();
            game.Quit();
            using (var again = new GameSession(game.Folder))
            {
                // A wave lost before quitting is still lost after the restart, on wave 11.
                Assert.Equal(GameActionType.WaveLose, again.UserService.UserData.ActionType);
                Assert.Equal(11, again.UserService.UserData.CurrentWave);
            }
        }
    }
}
