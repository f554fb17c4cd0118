/*
 * Starts a fresh game, checks the first-launch defaults (music volume 1, language EN), then feeds
 * AppUpdateHandle the version a save came from. A save marked 1.2.0 refunds nothing. A save marked
 * 1.1.4 resets player skills 5, 7 and 13 and returns 30 gems. A later call with 1.0.2 returns
 * nothing more.
 */
using System.Collections.Generic;
using VELTEVEX.Business;
using VELTEVEX.Services;
using UnityEngine;
using Xunit;

/// <summary>
/// J1 Boot / first launch: what the start leaves to the views.
/// </summary>
public class BootTests
{
    [Fact]
    public void ASaveFromVersion11GetsItsOldSkillsRefundedOnce()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            UserData userData = userService.UserData;
            Assert.Equal(1f, PlayerPrefs.GetFloat("music_volume"));
            Assert.Equal("EN", userService.CurrentLanguage);
            foreach (int playerSkillId in new[] { 5, 7, 13 })
            {
                // Gives each of the three skills a level, so that a reset has something to refund.
                userService.GetUserPlayerSkill(playerSkillId).Level = 1;
            }
            long gem = userData.UserGem;
            long coinAmount = 0;
            long gemAmount = 0;

            userService.AppUpdateHandle(new List<int> { 1, 2, 0 }, ref coinAmount, ref gemAmount);
            // The 1.2.0 list refunds nothing, and skill 7 keeps its level.
            Assert.Equal(0, gemAmount);
            Assert.Equal(1, userService.GetUserPlayerSkill(7).Level);

            userService.AppUpdateHandle(new List<int> { 1, 1, 4 }, ref coinAmount, ref gemAmount);
            Assert.Equal(0, coinAmount);
            // Coins 0 and gems 30, and UserGem rises by the same 30.
            Assert.Equal(30, gemAmount);
            Assert.Equal(gem + 30, userData.UserGem);
            Assert.Equal("Skills were reset. You got back 0 coins and 30 gems.", string.Format(userService.GetUIText("PlayerSkillRefundCurrencyText"), coinAmount, gemAmount));
            foreach (int playerSkillId in new[] { 5, 7, 13 })
            {
                Assert.Equal(0, userService.GetUserPlayerSkill(playerSkillId).Level);
            }

            userService.AppUpdateHandle(new List<int> { 1, 0, 2 }, ref coinAmount, ref gemAmount);
            // The ref values are overwritten, not added to: gemAmount drops from 30 to 0, and
            // UserGem stays at gem + 30.
            Assert.Equal(0, gemAmount);
            Assert.Equal(gem + 30, userData.UserGem);
        }
    }
}
