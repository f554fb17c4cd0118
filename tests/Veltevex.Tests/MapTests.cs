using System.Linq;
using Melsatra;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Services;
using Xunit;

/// <summary>
/// J17 Map select / finish map, J18 Element maps.
/// </summary>
public class MapTests
{
    [Fact]
    public void ClearingTheLastWaveFinishesTheMapAndUnlocksTheNextOnes()
    {
        using (var game = new GameSession())
        {
            UserService userService = (UserService)game.UserService;
            ViewManager viewManager = game.Root.ViewManager;
            UserData userData = userService.UserData;
            CloudSaveTests.FinishTutorial(userService);
            userService.UpdateGameAction(GameActionType.WaveActive);
            for (int wave = 1; wave < 16; wave++)
            {
                userService.CompleteWave();
                Assert.Equal(wave + 1, userData.CurrentWave);
                Assert.NotEqual(GameActionType.FinishMap, userData.ActionType);
            }
            Assert.DoesNotContain(userService.GetUnlockedMapList(), x => x.MapId != 1);
            userService.CompleteWave();

            Assert.Equal(GameActionType.FinishMap, userData.ActionType);
            Assert.Equal(16, userData.CurrentWave);
            Assert.Equal(1, userService.GetUserMap(1).CompleteCount);
            Assert.Equal(new[] { 1, 2, 3, 7 }, userService.GetUnlockedMapList().Select(x => x.MapId));
            viewManager.ShowFinishMapPanel();
            Assert.True(viewManager.FinishMapPanelView.IsShowing());

            userService.UserData.TotalDamage = 5000;
            userService.SelectMap(3);
            Assert.Equal(3, userData.CurrentMapId);
            Assert.Equal(1, userData.CurrentWave);
            Assert.Equal(0, userData.TotalDamage);
            Assert.Equal(GameActionType.TowerSetup, userData.ActionType);
            Assert.True(userService.GetUserMap(3).Played);
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                Assert.Equal(3, again.UserService.UserData.CurrentMapId);
                Assert.Equal(GameActionType.TowerSetup, again.UserService.UserData.ActionType);
                Assert.Equal(1, again.UserService.GetUserMap(1).CompleteCount);
            }
        }
    }

    [Fact]
    public void AnElementMapStartsOverAfterARestartEndsWithItsBossAndPaysItsRank()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            CloudSaveTests.FinishTutorial(userService);
            userService.SelectMap(7);
            userService.UpdateGameAction(GameActionType.WaveActive);
            userService.CompleteWave();
            Assert.Equal(2, userService.UserData.CurrentWave);
            Assert.Equal(0, userService.UserData.NextBonusmanWave);
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                userService = again.UserService;
                ViewManager viewManager = again.Root.ViewManager;
                UserData userData = userService.UserData;
                Assert.Equal(7, userData.CurrentMapId);
                Assert.Equal(1, userData.CurrentWave);
                Assert.Equal(GameActionType.TowerSetup, userData.ActionType);
                userService.UpdateGameAction(GameActionType.WaveActive);
                userService.CompleteWave();
                userService.CompleteWave();
                userData.TotalDamage = 4000;
                userService.CompleteWave();
                Assert.Equal(GameActionType.FinishMap, userData.ActionType);

                long powerStone = userData.UserPowerStone;
                SC.Resolve<VeltevexFacebookService>().Login(null);
                viewManager.ShowFinishMapPanel();
                Assert.True(viewManager.FinishElementMapPanelView.IsShowing());
                Assert.Equal(powerStone + 5, userData.UserPowerStone);
                Assert.Equal(4000, userData.ElementNormalMaxDamage);
                Assert.Equal(10, userService.GetRankReward("Hard", 0));
                Assert.Equal(new[] { 1, 2 }, Enumerable.Range(0, 200).Select(x => userService.GetRemoveTowerCount(true)).Distinct().OrderBy(x => x));
                Assert.Equal(new[] { 2, 3 }, Enumerable.Range(0, 200).Select(x => userService.GetRemoveTowerCount(false)).Distinct().OrderBy(x => x));
                Assert.Equal(new[] { 2f, 1f, 0.5f }, new[] { "SlotsDamageMultiplierGood", "SlotsDamageMultiplierSame", "SlotsDamageMultiplierBad" }.Select(userService.GetSlotDamageRatio));
            }
        }
    }
}
