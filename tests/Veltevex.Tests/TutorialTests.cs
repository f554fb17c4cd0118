/*
 * Checks the tutorial chain of steps across the first three waves, and what a restart keeps or
 * resets. The first test walks each step in order and asserts that the game started every step
 * that no view started. The second shows that quitting before wave 3 is done resets the save to
 * the initial config. It then skips the tutorial and runs the skill-upgrade lesson, which a
 * restart ends. The last test checks the placement of a bubble step's popover.
 */
using System.Linq;
using VELTEVEX.Business;
using VELTEVEX.Models;
using UnityEngine;
using VELTEVEX.Services;
using VELTEVEX.Views;
using Xunit;

/// <summary>
/// J2 Tutorial.
/// </summary>
public class TutorialTests
{
    /// <summary>
    /// What the cheat's skip button does to the save: every step but the skill-upgrade ones
    /// finished.
    /// </summary>
    private static void SkipTutorial(IUserService userService)
    {
        // Steps whose names contain UpgradeSkill are left as they are, so the skill-upgrade lesson
        // can still start later.
        foreach (UserTutorial userTutorial in userService.UserTutorialDict.Values.Where(x => !x.TutorialName.Contains("UpgradeSkill")))
        {
            userTutorial.ActionType = UserTutorial.Finished;
            // Each step is saved on its own, so a later session reloads it as finished.
            UserTutorialDao.Save(userTutorial);
        }
    }

    [Fact]
    public void TheTutorialLeadsThroughThreeWavesToTheFirstTwoTowers()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            UserData userData = userService.UserData;
            // A view finishing the step on screen and starting the one it leads to; a step that no
            // view started was started by the game.
            string startedByView = null;
            // Finishes one step and, if given, starts the step that follows it as a view would;
            // startedByView remembers that step for the next call.
            void Next(string finished, string started)
            {
                // A step that a view started does not need the game to start it; any other step
                // must already have been started by the game.
                if (finished != startedByView)
                {
                    Assert.True(userService.IsTutorialStarted(finished), finished);
                }
                userService.CheckFinishTutorial(finished);
                if (started != null)
                {
                    userService.CheckStartTutorial(started);
                }
                startedByView = started;
            }
            // The first step is started here, so startedByView is set to it in the same
            // expression.
            Assert.True(userService.CheckStartTutorial(startedByView = Tutorial.Wave1Bubble));
            Next(Tutorial.Wave1Bubble, null);
            Next(Tutorial.Wave1LightBulb, null);
            // Finishing the obstacle restore is followed by the orb bubble, which the next call
            // finishes.
            Next(Tutorial.Wave1RestoreObstacle, Tutorial.Wave1OrbBubble);
            Next(Tutorial.Wave1OrbBubble, null);
            Next(Tutorial.Wave1OrbButton, Tutorial.Wave1Gacha);
            // The tutorial's orb draw gives tower 1, as the fixed orb sequence does.
            Assert.Equal(userService.GetUserTower(1), userService.GachaTowerPiece("Orb", (long)userService.GetGeneralConfig("GachaOrb"), Tower.Common).Single().UserTower);
            Next(Tutorial.Wave1Gacha, Tutorial.Wave1OpenEdit);
            Next(Tutorial.Wave1OpenEdit, Tutorial.Wave1SelectTowerSlot);
            Next(Tutorial.Wave1SelectTowerSlot, Tutorial.Wave1AssignTower);
            // The tutorial places the first tower in slot 5.
            userService.AssignTower(userService.GetUserTower(1), userService.UserTowerSlotList.First(x => x.Slot == 5));
            Next(Tutorial.Wave1AssignTower, Tutorial.Wave1CloseEdit);
            Next(Tutorial.Wave1CloseEdit, Tutorial.Wave1LikeBubble);
            Next(Tutorial.Wave1LikeBubble, null);
            Assert.Equal(GameActionType.WaveActive, userData.ActionType);

            // The 20 coins pay for exactly one upgrade, so the next upgrade cannot be afforded, as
            // checked after UpgradeTower.
            userService.EarnCoin(20);
            userService.CompleteWave();
            Next(Tutorial.Wave2Bubble, null);
            Next(Tutorial.Wave2LightBulb, null);
            Next(Tutorial.Wave2UpgradeBubble, null);
            Next(Tutorial.Wave2OpenEdit, Tutorial.Wave2UpgradeButton);
            UserTower userTower = userService.GetUserTower(1);
            userService.UpgradeTower(userTower);
            Assert.False(userService.CanSpendCurrency(userTower.NextTowerUpgrade.UpgradeCurrencyType, userTower.NextTowerUpgrade.UpgradeCurrencyAmount));
            Next(Tutorial.Wave2UpgradeButton, Tutorial.Wave2CloseEdit);
            Next(Tutorial.Wave2CloseEdit, Tutorial.Wave2LikeBubble);
            Next(Tutorial.Wave2LikeBubble, null);
            Assert.Equal(GameActionType.WaveActive, userData.ActionType);
            // This step is not started by finishing another one, so it is started here and marked
            // as started by a view.
            Assert.True(userService.CheckStartTutorial(startedByView = Tutorial.Wave2ExclamationBubble));
            Next(Tutorial.Wave2ExclamationBubble, null);
            Next(Tutorial.Wave2SkillLightBulb, null);
            Next(Tutorial.Wave2SkillBubble, null);
            // Selecting skill 2 comes before the skill button step is finished.
            userService.SelectUserPlayerSkill(userService.GetUserPlayerSkill(2));
            Next(Tutorial.Wave2SkillButton, Tutorial.Wave2SkillCast);
            Next(Tutorial.Wave2SkillCast, null);

            userService.CompleteWave();
            Next(Tutorial.Wave3Bubble, null);
            Next(Tutorial.Wave3LightBulb, null);
            Next(Tutorial.Wave3OrbBubble, null);
            Next(Tutorial.Wave3OrbButton, Tutorial.Wave3Gacha);
            // The second orb draw gives tower 2, the next tower in the fixed sequence.
            Assert.Equal(userService.GetUserTower(2), userService.GachaTowerPiece("Orb", (long)userService.GetGeneralConfig("GachaOrb"), Tower.Common).Single().UserTower);
            Next(Tutorial.Wave3Gacha, Tutorial.Wave3OpenEdit);
            Next(Tutorial.Wave3OpenEdit, Tutorial.Wave3SelectTowerSlot);
            Next(Tutorial.Wave3SelectTowerSlot, Tutorial.Wave3AssignTower);
            userService.AssignTower(userService.GetUserTower(2), userService.UserTowerSlotList.First(x => x.Slot == 2));
            Next(Tutorial.Wave3AssignTower, Tutorial.Wave3CloseEdit);
            Next(Tutorial.Wave3CloseEdit, Tutorial.Wave3LikeBubble);
            Next(Tutorial.Wave3LikeBubble, null);

            // After wave 3's last step the tutorial counts as finished, the wave is 3, all orbs
            // are spent and towers 1 and 2 sit in slots 5 and 2.
            Assert.True(userService.IsTutorialFinished());
            Assert.Equal(GameActionType.WaveActive, userData.ActionType);
            Assert.Equal(3, userData.CurrentWave);
            Assert.Equal(0, userData.UserOrb);
            Assert.Equal(2, userTower.Level);
            Assert.Equal(1, userService.UserTowerSlotList.First(x => x.Slot == 5).TowerId);
            Assert.Equal(2, userService.UserTowerSlotList.First(x => x.Slot == 2).TowerId);
        }
    }

    [Fact]
    public void TheTutorialStartsOverUntilItsThirdWaveIsDoneAndTheSkillLessonEndsOnRestart()
    {
        using (var game = new GameSession())
        {
            // The cast to UserService reaches InitialConfig and SetUserObstacleHealth.
            UserService userService = (UserService)game.UserService;
            InitialConfig initialConfig = userService.InitialConfig;
            userService.CheckStartTutorial(Tutorial.Wave1Bubble);
            userService.CheckFinishTutorial(Tutorial.Wave1Bubble);
            userService.SetUserObstacleHealth(userService.UserObstacleList[0], 100);
            userService.GachaTowerPiece("Orb", (long)userService.GetGeneralConfig("GachaOrb"), Tower.Common);
            userService.AssignTower(userService.GetUserTower(1), userService.UserTowerSlotList.First(x => x.Slot == 5));
            userService.EarnCoin(50);
            // Only wave 1 is completed, so the tutorial is not past its third wave when the game
            // quits.
            userService.CompleteWave();
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                userService = (UserService)again.UserService;
                // The restart resets the coins and orbs to the initial config and undoes the wave,
                // the tower, the slot, the obstacle health, the draw count and every tutorial
                // step.
                Assert.Equal(initialConfig.InitialCoin, userService.UserData.UserCoin);
                Assert.Equal(initialConfig.InitialOrb, userService.UserData.UserOrb);
                Assert.Equal(1, userService.UserData.CurrentWave);
                Assert.Equal(0, userService.GetUserTower(1).GachaLevel);
                Assert.Equal(0, userService.UserTowerSlotList.First(x => x.Slot == 5).TowerId);
                Assert.Equal(0, userService.UserObstacleList[0].Health);
                Assert.Equal(0, userService.UserStats.OrbGachaCount);
                Assert.All(userService.UserTutorialDict.Values, x => Assert.Equal(UserTutorial.None, x.ActionType));

                // With every step finished except the skill-upgrade ones, completing wave 10
                // starts the coin bubble of the skill lesson.
                SkipTutorial(userService);
                userService.UserData.CurrentWave = 10;
                userService.UpdateGameAction(GameActionType.WaveActive);
                userService.CompleteWave();
                Assert.True(userService.IsTutorialStarted(Tutorial.UpgradeSkillCoinBubble));
                // Skill 2's next upgrade costs 200 at this point.
                Assert.Equal(200, userService.GetUserPlayerSkill(2).NextPlayerSkillUpgrade.UpgradeCurrencyAmount);
                userService.CheckFinishTutorial(Tutorial.UpgradeSkillCoinBubble);
                userService.UpdateGameAction(GameActionType.WaveActive);
                again.Quit();

                using (var third = new GameSession(game.Folder))
                {
                    userService = (UserService)third.UserService;
                    // After the restart the wave is 11 and every tutorial step is finished,
                    // including the rest of the skill lesson.
                    Assert.Equal(11, userService.UserData.CurrentWave);
                    Assert.All(userService.UserTutorialDict.Values, x => Assert.Equal(UserTutorial.Finished, x.ActionType));
                }
            }
        }
    }

    [Fact]
    public void ABubbleStepMovesItsPopoverOverThePlayerAndLeavesTheOverlayInPlace()
    {
        using (var game = new GameSession())
        {
            // The step's overlay prefab, the UI camera and the player stand for the scene's.
            GameObject uiCamera = new GameObject("UICamera");
            // The view looks up its camera by this tag.
            uiCamera.tag = "UICamera";
            uiCamera.AddComponent<Camera>();
            TutorialView view = Engine.AddToScene<TutorialView>(Tutorial.Wave1Bubble);
            game.Root.ViewManager.MapView.PlayerView = new GameObject("Player").AddComponent<PlayerView>();
            game.Root.ViewManager.MapView.PlayerView.transform.position = new Vector3(3f, -2f, 0f);

            // The popover moves to the player's x and y (3, −2) to three decimal places, while the
            // view itself stays at the origin.
            view.ShowPlayerPopover();
            Assert.Equal(Vector3.zero, view.transform.position);
            Assert.Equal(3f, view.Popover.transform.position.x, 3);
            Assert.Equal(-2f, view.Popover.transform.position.y, 3);
        }
    }
}
