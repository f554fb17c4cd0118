/*
 * Checks tower placement, upgrades, gacha draws and collections through IUserService, and reloads
 * the save in a second session where persistence is tested. OrbGacha gives exactly the orbs a draw
 * costs and spends them at once, so the orb balance returns to where it was. Draws with the Coin
 * currency and a cost of 0 pick a given tower, which lets tests own chosen towers. A few tests
 * call view buttons with a field set by hand instead of the view's Init. The last test drives a
 * TowerView animator directly.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Services;
using VELTEVEX.Views;
using Xunit;

/// <summary>
/// J5 place, move, remove and upgrade towers; J6 tower gacha; J7 collections.
/// </summary>
public class TowerTests
{
    private static void FinishTutorial(IUserService us)
    {
        // The keys are copied into a list first, so the loop does not enumerate the dictionary
        // while CheckFinishTutorial runs.
        foreach (string name in us.UserTutorialDict.Keys.ToList())
        {
            us.CheckFinishTutorial(name);
        }
    }

    private static List<GachaInfo> OrbGacha(IUserService us, string rarity = Tower.Common)
    {
        // Worked example: a Common draw costs GachaOrb orbs, and any other rarity costs three
        // times that, so with GachaOrb 20 a Rare draw costs 60.
        long cost = (long)us.GetGeneralConfig("GachaOrb") * (rarity == Tower.Common ? 1 : 3);
        us.EarnOrb(cost);
        // Earning exactly the cost just before the draw leaves the orb balance as it was
        // afterwards.
        return us.GachaTowerPiece("Orb", cost, rarity);
    }

    [Fact]
    public void PlacedMovedUpgradedAndRemovedTowersAreSavedForTheNextStart()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            FinishTutorial(us);
            OrbGacha(us);
            UserTower tower = us.GetUserTower(1);
            UserTowerSlot first = us.UserTowerSlotList[0];
            UserTowerSlot second = us.UserTowerSlotList[1];
            // Before any tower is placed a tower can be assigned; after the one owned tower is
            // placed, none can.
            Assert.True(us.CanAssignUserTower());

            us.AssignTower(tower, first);
            Assert.False(us.CanAssignUserTower());
            // Assigning a placed tower to another slot moves it, leaving the first slot empty.
            us.AssignTower(tower, second);
            Assert.Null(first.UserTower);
            Assert.Same(tower, second.UserTower);

            // Sets the coins to exactly 400, the sum of the two upgrade costs below (100 for level
            // 2 and 300 for level 3), so the balance ends at 0.
            us.EarnCoin(400 - us.UserData.UserCoin);
            // What the panel's Init would hold; its Init needs the scene's tower animation.
            game.Root.ViewManager.TowerDetailPanelView.UserTower = tower;
            game.Root.ViewManager.TowerDetailPanelView.OnUpgradeButtonClick();
            game.Root.ViewManager.TowerDetailPanelView.OnUpgradeButtonClick();
            Assert.Equal(3, tower.Level);
            Assert.Equal(0, us.UserData.UserCoin);
            // At level 3 the tower's Normal attack in its slot is 25.
            Assert.Equal(25, us.GetUserTowerAttack(second, "Normal"));

            us.RemoveTower(second);
            Assert.Null(second.UserTower);
            us.AssignTower(tower, first);
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                IUserService saved = again.UserService;
                Assert.Equal(3, saved.GetUserTower(1).Level);
                Assert.Equal(1, saved.GetUserTower(1).GachaLevel);
                Assert.Equal(1, saved.UserTowerSlotList[0].TowerId);
                Assert.Same(saved.GetUserTower(1), saved.UserTowerSlotList[0].UserTower);
                // Only the first slot holds a tower after reload, so both the removal and the
                // final move were saved.
                Assert.All(saved.UserTowerSlotList.Skip(1), x => Assert.Equal(0, x.TowerId));
                Assert.Equal(0, saved.UserData.UserCoin);
            }
        }
    }

    [Fact]
    public void UpgradesPayTheTableThenPowerStonesUpToTheMaxLevelAndAreRefusedWhenShort()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            OrbGacha(us);
            UserTower tower = us.GetUserTower(1);
            // Spending the whole coin balance makes the first upgrade fail for lack of coins.
            us.SpendCurrency("Coin", us.UserData.UserCoin);

            us.UpgradeTower(tower);
            Assert.Equal(1, tower.Level);
            us.EarnCoin(350);
            us.UpgradeTower(tower);
            us.UpgradeTower(tower);
            Assert.Equal(2, tower.Level);
            // Worked example: 350 coins pay the 100 for level 2; the 250 left are short of the 300
            // for level 3, so the second call fails. Fifty more coins then pay it, leaving 0.
            Assert.Equal(250, us.UserData.UserCoin);
            us.EarnCoin(50);
            us.UpgradeTower(tower);
            Assert.Equal(3, tower.Level);
            Assert.Equal(0, us.UserData.UserCoin);

            // From level 3 on, upgrades are paid in power stones, starting at 10.
            Assert.Equal(10, us.GetUpgradePowerStoneCost(tower));
            us.UpgradeTower(tower);
            Assert.Equal(0, tower.ExtraLevel);
            // The costs rise by 5 per level; the 220 earned are 45 more than the seven upgrades to
            // the max level use (10 through 40, 175 in total), and those 45 are left over.
            us.EarnPowerStone(10 + 15 + 20 + 25 + 30 + 35 + 40 + 45);
            while (us.TowerHaveNextLevel(tower))
            {
                us.UpgradeTower(tower);
            }
            Assert.Equal(7, tower.ExtraLevel);
            Assert.Equal(us.GetPowerStoneMaxLevel(), tower.TotalLevel);
            Assert.Equal(45, us.UserData.UserPowerStone);
            Assert.True(tower.IsEpiphany);
            // Worked example: each extra level multiplies the base attack 25 by 1.1, so seven give
            // 25 × 1.1^7 ≈ 48.7, truncated to 48.
            Assert.Equal((long)(25 * System.Math.Pow(1.1f, 7)), us.GetUserTowerBaseAttack(tower));
            // At the max level a further upgrade is refused and charges nothing.
            us.UpgradeTower(tower);
            Assert.Equal(45, us.UserData.UserPowerStone);
        }
    }

    [Fact]
    public void MovingOntoATowerSwapsThemAndAutoPlacementFillsEmptySlotsWithSelectableTowers()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            UserTower[] towers = new[] { 1, 2, 3, 6 }.Select(x => us.GetUserTower(x)).ToArray();
            foreach (UserTower tower in towers)
            {
                // A Coin draw with cost 0 and a given tower id grants that tower, so all four are
                // owned.
                us.GachaTowerPiece("Coin", 0, Tower.Common, tower.TowerId);
            }
            List<UserTowerSlot> slots = us.UserTowerSlotList;
            us.AssignTower(towers[0], slots[0]);
            us.AssignTower(towers[1], slots[1]);
            // Moving a tower onto an occupied slot swaps the two: tower 2 goes to slot 0 and tower
            // 1 to slot 1.
            us.AssignTower(towers[0], slots[1]);
            Assert.Same(towers[1], slots[0].UserTower);
            Assert.Same(towers[0], slots[1].UserTower);

            towers[2].CanSelect = false;
            us.AutoAssignAllTowerSlot();
            // Auto placement keeps the towers already placed and fills the next empty slot with
            // tower 6, skipping tower 3 because it cannot be selected; the other four slots stay
            // empty.
            Assert.Equal(new[] { 2, 1, 6, 0, 0, 0, 0 }, slots.Select(x => x.TowerId));

            us.RemoveAllTower();
            Assert.All(slots, x => Assert.Null(x.UserTower));
            Assert.True(us.CanAssignUserTower());
        }
    }

    [Fact]
    public void OrbGachaFollowsTheSequenceThenGivesUnownedTowersAndIsRefusedWhenShort()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            us.SpendCurrency("Orb", us.UserData.UserOrb);
            // With no orbs the view refuses the draw, and the draw count stays 0.
            Assert.False(game.Root.ViewManager.GachaTowerPiece("OrbGacha"));
            Assert.Equal(0, us.UserStats.OrbGachaCount);

            // The first two orb draws follow the fixed sequence, giving towers 1 and 2.
            Assert.Equal(1, OrbGacha(us).Single().UserTower.TowerId);
            Assert.Equal(2, OrbGacha(us).Single().UserTower.TowerId);
            Assert.Equal(0, us.UserData.UserOrb);
            // The next five draws each give a new tower, reported as a gacha level-up to level 1,
            // for seven owned towers in all.
            for (int i = 0; i < 5; i++)
            {
                GachaInfo info = OrbGacha(us).Single();
                Assert.True(info.IsGachaLevelUp);
                Assert.Equal(1, info.UserTower.GachaLevel);
            }
            Assert.Equal(7, us.UserTowerDict.Values.Count(x => x.IsOwned));
            Assert.Equal(7, us.UserStats.OrbGachaCount);
            Assert.Equal(7, us.UserAchievementList.Single(x => x.Achievement.AchievementType == "SummonCount").Amount);
        }
    }

    [Fact]
    public void GachaPoolsKeepOutBlockedTowersAndRarityAndLevelUpAndPayDuplicates()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            // Tower ids that no plain orb draw may give, checked over 300 draws below.
            int[] blocked = { 21, 22, 23, 24, 25, 26, 27, 33, 34 };
            for (int i = 0; i < 3; i++)
            {
                // Each Gem draw at Epic rarity gives an Epic or Legendary tower, never a Common
                // one.
                us.EarnGem((long)us.GetGeneralConfig("GachaGem"));
                us.GachaTowerPiece("Gem", (long)us.GetGeneralConfig("GachaGem"), Tower.Epic);
            }
            List<UserTower> epics = us.UserTowerDict.Values.Where(x => x.IsOwned).ToList();
            Assert.Equal(3, epics.Count);
            Assert.All(epics, x => Assert.Contains(x.Tower.Rarity, new[] { Tower.Epic, Tower.Legendary }));
            for (int i = 0; i < 20; i++)
            {
                Assert.NotEqual(Tower.Common, OrbGacha(us, Tower.Rare).Single().UserTower.Tower.Rarity);
            }
            // A cost of 0 lets the loop draw 300 times without earning orbs; none of the draws may
            // give a blocked id.
            for (int i = 0; i < 300; i++)
            {
                Assert.DoesNotContain(us.GachaTowerPiece("Orb", 0).Single().UserTower.TowerId, blocked);
            }
            Assert.All(blocked, x => Assert.Equal(0, us.GetUserTower(x).GachaLevel));

            UserTower common = us.GetUserTower(6);
            // The 300 draws took tower 6 to gacha level 3, which has no next level; its multiplier
            // is 1.2, against 1.0 at level 0.
            Assert.Equal(3, common.GachaLevel);
            Assert.Null(common.NextTowerGachaLevel);
            Assert.Equal(1.2f, us.GetTowerGachaLevelMultiplier(common));
            Assert.Equal(1.0f, us.GetTowerGachaLevelMultiplier(us.GetUserTower(21)));
            long coin = us.UserData.UserCoin;
            // A duplicate of a tower at its max gacha level pays 50 coins instead of a piece.
            GachaInfo duplicate = us.GachaTowerPiece("Coin", 0, Tower.Legendary, 6).Single();
            Assert.Equal("Coin", duplicate.RewardCurrencyType);
            Assert.Equal(coin + 50, us.UserData.UserCoin);
            // Skipping its reveal shows the coins; the three stars stand for the scene's.
            EarnTowerOverlayView overlay = game.Root.ViewManager.EarnTowerOverlayView;
            // Init reads one star image per gacha level, so three are added before it runs.
            for (int i = 0; i < 3; i++)
            {
                overlay.GachaLevelStarList.Add(new GameObject("Star").AddComponent<Image>());
            }
            overlay.Show();
            overlay.Init(new List<GachaInfo> { duplicate });
            game.Run(0.5f);
            // Skipping the reveal makes the coin reward visible at once, with the text "+50".
            overlay.OnSkipAnimation();
            Assert.Equal(1f, overlay.RewardCurrencyContainer.alpha);
            Assert.Equal("+50", overlay.RewardCurrencyText.text);

            UserTower bundleTower = us.GetUserTower(21);
            us.GachaTowerPiece("Coin", 0, Tower.Legendary, 21);
            Assert.Equal(1, bundleTower.GachaLevel);
            us.GachaTowerPiece("Coin", 0, Tower.Legendary, 21);
            // Worked example: the first piece gives level 1, the second is kept as one piece, and
            // the fourth reaches level 2 and resets the pieces to 0; level 2 has a multiplier of
            // 1.1.
            Assert.Equal(1, bundleTower.PieceCount);
            us.GachaTowerPiece("Coin", 0, Tower.Legendary, 21);
            GachaInfo levelUp = us.GachaTowerPiece("Coin", 0, Tower.Legendary, 21).Single();
            Assert.True(levelUp.IsGachaLevelUp);
            Assert.Equal(2, bundleTower.GachaLevel);
            Assert.Equal(0, bundleTower.PieceCount);
            Assert.Equal(1.1f, us.GetTowerGachaLevelMultiplier(bundleTower));
        }
    }

    [Fact]
    public void CollectionsStepThroughOwnedTowersAndUnlockedEnemiesAndClearTheirNewMarks()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            FinishTutorial(us);
            UserTower common = us.GetUserTower(1);
            UserTower rare = us.GetUserTower(5);
            UserTower legendary = us.GetUserTower(13);
            foreach (UserTower tower in new[] { common, rare, legendary })
            {
                us.GachaTowerPiece("Coin", 0, Tower.Legendary, tower.TowerId);
            }
            Assert.True(common.IsNew);
            // Next goes from tower 13 to 5 to 1 and wraps back to 13, and Prev steps the other
            // way, so only owned towers are visited.
            Assert.Same(rare, us.GetNextTower(legendary));
            Assert.Same(common, us.GetNextTower(rare));
            Assert.Same(legendary, us.GetNextTower(common));
            Assert.Same(common, us.GetPrevTower(legendary));
            us.ReadTower(common);

            // Static enemies are left out, and the first three by Order are unlocked.
            List<UserEnemy> enemies = us.UserEnemyDict.Values.Where(x => x.Enemy.EnemyType != "Static").OrderBy(x => x.Enemy.Order).Take(3).ToList();
            foreach (UserEnemy enemy in enemies)
            {
                us.UnlockUserEnemy(enemy);
            }
            // Next and Prev over enemies wrap in the same way, from the last back to the first.
            Assert.Same(enemies[1], us.GetNextEnemy(enemies[0]));
            Assert.Same(enemies[0], us.GetNextEnemy(enemies[2]));
            Assert.Same(enemies[2], us.GetPrevEnemy(enemies[0]));
            us.ReadUserEnemy(enemies[0]);
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                IUserService saved = again.UserService;
                // Only the towers and enemies that were read lose their new marks after reload;
                // unread ones keep them.
                Assert.False(saved.GetUserTower(1).IsNew);
                Assert.True(saved.GetUserTower(5).IsNew);
                Assert.False(saved.GetUserEnemy(enemies[0].EnemyId).IsNew);
                Assert.True(saved.GetUserEnemy(enemies[1].EnemyId).IsNew);
                Assert.True(saved.GetUserEnemy(enemies[1].EnemyId).IsUnlocked);
            }
        }
    }

    [Fact]
    public void AStunnedTowerLeavingItsSlotIsClearedBackToIdle()
    {
        using (var game = new GameSession())
        {
            // The slot's view and the tower's skeleton stand for the scene's; the slot is empty.
            TowerView view = Engine.AddToScene<TowerView>("TowerView");
            // The animator's Init needs a SkeletonAnimation on its object.
            view.TowerAnimator.gameObject.AddComponent<SkeletonAnimation>();
            view.TowerAnimator.Init(1, "Stunned");
            game.Run(0.1f);
            Assert.Equal("Stunned", view.TowerAnimator.CurrentAnimation);

            // Clearing the debuff sets the animation back to Idle, seen after the next frame runs.
            view.ClearDebuff();
            game.Run(0.1f);
            Assert.Equal("Idle", view.TowerAnimator.CurrentAnimation);
        }
    }
}
