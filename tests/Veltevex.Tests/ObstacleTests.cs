/*
 * Checks obstacle health against two player skills. Upgrading the wall skill (18) or using the
 * rebuild skill (19) restores every obstacle and raises a RestoreTriggerBySkill property change on
 * each. The test also checks that a damaged obstacle, a removed obstacle and the skill level all
 * come back after a reload from the same folder.
 */
using System.Collections.Generic;
using VELTEVEX.Business;
using VELTEVEX.Services;
using Xunit;

/// <summary>
/// J26 Obstacles.
/// </summary>
public class ObstacleTests
{
    [Fact]
    public void ObstaclesBreakAndTheWallSkillsRestoreThemAtTheirNewStrength()
    {
        using (var game = new GameSession())
        {
            UserService userService = (UserService)game.UserService;
            CloudSaveTests.FinishTutorial(userService);
            UserPlayerSkill wallSkill = userService.GetUserPlayerSkill(18);
            List<float> restoredHealth = new List<float>();
            // Each obstacle starts at 0 health and is set to the level-1 wall amount. Its handler
            // records the wall skill's amount each time a skill restores it.
            foreach (UserObstacle userObstacle in userService.UserObstacleList)
            {
                Assert.Equal(0, userObstacle.Health);
                userService.SetUserObstacleHealth(userObstacle, (int)wallSkill.CurrentPlayerSkillUpgrade.Amount);
                userObstacle.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "RestoreTriggerBySkill")
                    {
                        restoredHealth.Add(userService.GetUserPlayerSkill(18).CurrentPlayerSkillUpgrade.Amount);
                    }
                };
            }
            // Obstacle 6 is damaged to 40 and obstacle 7 is removed before the wave goes active.
            UserObstacle hit = userService.GetUserObstacle(6);
            userService.SetUserObstacleHealth(hit, 40);
            userService.RemoveUserObstacle(userService.GetUserObstacle(7));
            userService.UpdateGameAction(GameActionType.WaveActive);

            userService.EarnCoin(500);
            long coin = userService.UserData.UserCoin;
            // The upgrade costs 500 coins and restores all four obstacles at the level-2 amount,
            // 200.
            userService.UpgradeUserPlayerSkill(wallSkill);
            Assert.Equal(coin - 500, userService.UserData.UserCoin);
            Assert.Equal(2, wallSkill.Level);
            Assert.Equal(new float[] { 200, 200, 200, 200 }, restoredHealth);

            UserPlayerSkill rebuildSkill = userService.GetUserPlayerSkill(19);
            long gem = userService.UserData.UserGem;
            // The rebuild skill costs 10 gems and restores the four obstacles again, making 8
            // records.
            userService.UseUserPlayerSkillByCurrency(rebuildSkill);
            Assert.Equal(gem - 10, userService.UserData.UserGem);
            Assert.Equal(8, restoredHealth.Count);
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                Assert.Equal(40, again.UserService.GetUserObstacle(6).Health);
                Assert.Equal(0, again.UserService.GetUserObstacle(7).Health);
                Assert.Equal(100, again.UserService.GetUserObstacle(10).Health);
                Assert.Equal(2, again.UserService.GetUserPlayerSkill(18).Level);
            }
        }
    }
}
