/*
 * Exercises player skills through the user service. Completing waves unlocks skills in turn, and
 * selecting then activating a skill sends it into cooldown until an update returns it to Idle.
 * Upgrades are paid in coins through the skill row view's button, and a passive skill raises tower
 * attack. Each test quits and reopens the save to check that unlock state and levels persist.
 */
using UnityEngine;
using VELTEVEX.Business;
using VELTEVEX.Services;
using VELTEVEX.Views;
using Xunit;

/// <summary>
/// J8 player skills in battle; J9 player skill upgrades and use-skill.
/// </summary>
public class PlayerSkillTests
{
    [Fact]
    public void SkillsUnlockAtTheirWaveAndACastSkillCoolsDownBackToIdle()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            // At wave 1 skill 2 is locked and is the next wave unlock. Wave 2 unlocks it, wave 3
            // unlocks skill 4, and skill 3 then becomes the next unlock.
            UserPlayerSkill fireball = us.GetUserPlayerSkill(2);
            Assert.False(fireball.IsUnlocked);
            Assert.Same(fireball, us.GetNextWaveUnlockPlayerSkill());
            us.CompleteWave();
            Assert.Equal(2, us.UserData.CurrentWave);
            Assert.True(fireball.IsUnlocked);
            Assert.False(us.GetUserPlayerSkill(4).IsUnlocked);
            us.CompleteWave();
            Assert.True(us.GetUserPlayerSkill(4).IsUnlocked);
            Assert.False(us.GetUserPlayerSkill(3).IsUnlocked);
            Assert.Same(us.GetUserPlayerSkill(3), us.GetNextWaveUnlockPlayerSkill());

            UserPlayerSkill slow = us.GetUserPlayerSkill(8);
            us.SelectUserPlayerSkill(slow);
            Assert.Same(slow, us.UserData.SelectedPlayerSkill);
            // Activating the selected skill clears the selection and starts its cooldown.
            us.ActivatePlayerSkill(slow);
            Assert.Null(us.UserData.SelectedPlayerSkill);
            Assert.Equal(UserPlayerSkill.Cooldown, slow.ActionType);
            Assert.True(slow.CurrentPlayerSkillUpgrade.CooldownTime > 0);
            // Here one UpdatePlayerSkill call is enough to return the skill to Idle.
            us.UpdatePlayerSkill(slow);
            Assert.Equal(UserPlayerSkill.Idle, slow.ActionType);
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                Assert.True(again.UserService.GetUserPlayerSkill(2).IsUnlocked);
                Assert.True(again.UserService.GetUserPlayerSkill(4).IsUnlocked);
            }
        }
    }

    [Fact]
    public void UpgradeClicksPayTheNextLevelOrAreRefusedAndPassivesRaiseTowerAttack()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            us.CompleteWave();
            us.CompleteWave();
            UserPlayerSkill fireball = us.GetUserPlayerSkill(2);
            UserPlayerSkill attackUp = us.GetUserPlayerSkill(4);
            // A skill row as PlayerSkillPanelView makes it from the scene's prefab.
            PlayerSkillElementView fireballRow = new GameObject("Row2").AddComponent<PlayerSkillElementView>();
            fireballRow.UserPlayerSkill = fireball;
            Assert.Equal(1, fireball.Level);
            Assert.Equal(0, attackUp.Level);
            // This sets the balance to exactly 199 coins. That is too few for level 2, so the
            // click is refused and the level stays 1.
            us.EarnCoin(199 - us.UserData.UserCoin);
            Assert.False(us.CanUpgradeUnlockedPlayerSkill());
            fireballRow.OnUpgradeButtonClick();
            Assert.Equal(1, fireball.Level);

            // 199 + 201 = 400 coins. The upgrade pays 200, leaving 200, and level 2 is the last,
            // with no next upgrade.
            us.EarnCoin(201);
            Assert.True(us.CanUpgradeUnlockedPlayerSkill());
            fireballRow.OnUpgradeButtonClick();
            Assert.Equal(2, fireball.Level);
            Assert.Equal(100, fireball.CurrentPlayerSkillUpgrade.Amount);
            Assert.Null(fireball.NextPlayerSkillUpgrade);
            Assert.Equal(200, us.UserData.UserCoin);

            // A common tower from the coin gacha in slot 0 attacks for 10. Attack-up level 1 then
            // takes the remaining 200 coins and lifts the attack to 11.
            us.GachaTowerPiece("Coin", 0, Tower.Common, 1);
            us.AssignTower(us.GetUserTower(1), us.UserTowerSlotList[0]);
            Assert.Equal(10, us.GetUserTowerAttack(us.UserTowerSlotList[0], "Normal"));
            us.UpgradeUserPlayerSkill(attackUp);
            Assert.Equal(1, attackUp.Level);
            Assert.Equal(0, us.UserData.UserCoin);
            Assert.Equal(11, us.GetUserTowerAttack(us.UserTowerSlotList[0], "Normal"));
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                Assert.Equal(2, again.UserService.GetUserPlayerSkill(2).Level);
                Assert.Null(again.UserService.GetUserPlayerSkill(2).NextPlayerSkillUpgrade);
                Assert.Equal(1, again.UserService.GetUserPlayerSkill(4).Level);
            }
        }
    }
}
