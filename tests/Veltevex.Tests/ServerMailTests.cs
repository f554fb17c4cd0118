/*
 * Writes three mails to mail.json in the game's data folder and lists them through
 * ServerMailService. Each is then collected through ServerMailPanelView. Collecting pays only a
 * mail's first reward, pays it once, and removes the mail from the list.
 */
using System.Collections.Generic;
using System.IO;
using Melsatra;
using Melsatra.MailService;
using UnityEngine;
using VELTEVEX.Services;
using VELTEVEX.Views;
using Xunit;

public class ServerMailTests
{
    [Fact]
    public void AMailGivesItsFirstRewardOnce()
    {
        using (var game = new GameSession())
        {
            // The mail server's mailbox (the stand-in reads mail.json in the data folder).
            File.WriteAllText(Path.Combine(game.Folder, "mail.json"), "[" +
                "{\"MailId\":1,\"Title\":\"Gift\",\"Message\":\"Gems\",\"RewardList\":[{\"RewardType\":\"gem_no_ads\",\"RewardValue\":25}]}," +
                "{\"MailId\":2,\"Title\":\"Gift\",\"Message\":\"Coins\",\"RewardList\":[{\"RewardType\":\"coin\",\"RewardValue\":100},{\"RewardType\":\"gem\",\"RewardValue\":50}]}," +
                "{\"MailId\":3,\"Title\":\"Gift\",\"Message\":\"Speed\",\"RewardList\":[{\"RewardType\":\"double_speed\",\"RewardValue\":1}]}]");
            IUserService userService = game.UserService;
            ServerMailPanelView panel = game.Root.ViewManager.ServerMailPanelView;
            List<MailInfo> mails = null;
            // The assertion right after the call relies on the callback having run before
            // GetMailList returns.
            SC.Resolve<ServerMailService>().GetMailList(list => mails = list);
            Assert.Equal(3, mails.Count);

            // ServerMailElementView.OnRewardButtonClick, for each mail of the list.
            long gems = userService.UserData.UserGem;
            long coins = userService.UserData.UserCoin;
            // A mail row as ServerMailPanelView makes it from the scene's prefab.
            ServerMailElementView element = new GameObject("ServerMailElement").AddComponent<ServerMailElementView>();
            element.MailInfo = mails[0];
            panel.CollectMail(element);
            // Collecting the same mail twice pays its 25 gems once.
            panel.CollectMail(element);
            Assert.Equal(gems + 25, userService.UserData.UserGem);

            element.MailInfo = mails[1];
            panel.CollectMail(element);
            Assert.Equal(coins + 100, userService.UserData.UserCoin);
            // Mail 2's second reward, 50 gems, is not paid, so the gem balance is unchanged.
            Assert.Equal(gems + 25, userService.UserData.UserGem);

            element.MailInfo = mails[2];
            // A double_speed reward enables game speed, and once all three are collected the list
            // comes back empty.
            panel.CollectMail(element);
            Assert.True(userService.UserStats.EnabledGameSpeed);
            SC.Resolve<ServerMailService>().GetMailList(list => mails = list);
            Assert.Empty(mails);
        }
    }
}
