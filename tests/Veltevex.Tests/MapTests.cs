/*
 * Three map journeys through a started game. Clearing the last of map 1's sixteen waves finishes
 * the map, counts the completion and unlocks maps 2, 3 and 7. Choosing map 3 then resets the run,
 * and that choice is saved. An element map loses its wave progress on a restart and finishes after
 * three completions; its finish panel pays power stones and records the damage, and the rank,
 * remove-count and slot-ratio rules are read. A pooled leaderboard row, given a second player
 * before the first player's picture arrives from a local HTTP listener, must keep the second
 * player's picture.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Melsatra;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Services;
using VELTEVEX.Views;
using UnityEngine;
using Melsatra.SocialPlatformService.FacebookService;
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
            // The waves are completed with the game in WaveActive, as during play.
            userService.UpdateGameAction(GameActionType.WaveActive);
            for (int wave = 1; wave < 16; wave++)
            {
                userService.CompleteWave();
                // Each completion raises CurrentWave by one. After the fifteenth, CurrentWave is
                // 16 and the map is still running.
                Assert.Equal(wave + 1, userData.CurrentWave);
                Assert.NotEqual(GameActionType.FinishMap, userData.ActionType);
            }
            // Until the map is finished, only map 1 is unlocked.
            Assert.DoesNotContain(userService.GetUnlockedMapList(), x => x.MapId != 1);
            userService.CompleteWave();

            Assert.Equal(GameActionType.FinishMap, userData.ActionType);
            // Completing wave 16 finishes the map, and CurrentWave stays at 16.
            Assert.Equal(16, userData.CurrentWave);
            Assert.Equal(1, userService.GetUserMap(1).CompleteCount);
            Assert.Equal(new[] { 1, 2, 3, 7 }, userService.GetUnlockedMapList().Select(x => x.MapId));
            viewManager.ShowFinishMapPanel();
            Assert.True(viewManager.FinishMapPanelView.IsShowing());

            // Gives TotalDamage a value so that SelectMap's reset to 0 can be seen.
            userService.UserData.TotalDamage = 5000;
            userService.SelectMap(3);
            Assert.Equal(3, userData.CurrentMapId);
            Assert.Equal(1, userData.CurrentWave);
            Assert.Equal(0, userData.TotalDamage);
            Assert.Equal(GameActionType.TowerSetup, userData.ActionType);
            Assert.True(userService.GetUserMap(3).Played);
            // Quit saves, and the session below reads back the selected map and its state from the
            // same folder.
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
            // One completion moves the element map from wave 1 to wave 2.
            Assert.Equal(2, userService.UserData.CurrentWave);
            Assert.Equal(0, userService.UserData.NextBonusmanWave);
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                userService = again.UserService;
                ViewManager viewManager = again.Root.ViewManager;
                UserData userData = userService.UserData;
                Assert.Equal(7, userData.CurrentMapId);
                // After the restart, the element map is back at wave 1 in TowerSetup.
                Assert.Equal(1, userData.CurrentWave);
                Assert.Equal(GameActionType.TowerSetup, userData.ActionType);
                userService.UpdateGameAction(GameActionType.WaveActive);
                userService.CompleteWave();
                userService.CompleteWave();
                userData.TotalDamage = 4000;
                userService.CompleteWave();
                // Three completions from wave 1 finish this map. The 4000 damage set before the
                // last one becomes ElementNormalMaxDamage.
                Assert.Equal(GameActionType.FinishMap, userData.ActionType);

                long powerStone = userData.UserPowerStone;
                SC.Resolve<VeltevexFacebookService>().Login(null);
                viewManager.ShowFinishMapPanel();
                Assert.True(viewManager.FinishElementMapPanelView.IsShowing());
                // Showing the finish panel pays 5 power stones.
                Assert.Equal(powerStone + 5, userData.UserPowerStone);
                Assert.Equal(4000, userData.ElementNormalMaxDamage);
                Assert.Equal(10, userService.GetRankReward("Hard", 0));
                // The remove count is random. 200 draws collect its distinct values, which must be
                // exactly 1 and 2 for true, and 2 and 3 for false.
                Assert.Equal(new[] { 1, 2 }, Enumerable.Range(0, 200).Select(x => userService.GetRemoveTowerCount(true)).Distinct().OrderBy(x => x));
                Assert.Equal(new[] { 2, 3 }, Enumerable.Range(0, 200).Select(x => userService.GetRemoveTowerCount(false)).Distinct().OrderBy(x => x));
                // Reads each ratio through the method group: good, same and bad give 2, 1 and 0.5.
                Assert.Equal(new[] { 2f, 1f, 0.5f }, new[] { "SlotsDamageMultiplierGood", "SlotsDamageMultiplierSame", "SlotsDamageMultiplierBad" }.Select(userService.GetSlotDamageRatio));
            }
        }
    }

    [Fact]
    public void ALeaderboardRowKeepsThePictureOfItsLatestPlayer()
    {
        // The players' pictures come from a picture server on this machine; the first answers late.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        var pictures = new HttpListener();
        pictures.Prefixes.Add(address);
        pictures.Start();
        Task[] answers = new Task[2];
        for (int i = 0; i < answers.Length; i++)
        {
            // Each task serves one request. Unwrap makes the task finish when the response is
            // sent, not when the async lambda starts.
            answers[i] = pictures.GetContextAsync().ContinueWith(async request =>
            {
                HttpListenerContext context = request.Result;
                // Only /late.png waits, for one second, so the first player's picture arrives
                // after the second player's.
                await Task.Delay(context.Request.Url.AbsolutePath == "/late.png" ? 1000 : 0);
                context.Response.Close(new byte[] { 1 }, false);
            }).Unwrap();
        }
        using (var game = new GameSession())
        {
            // The row stands for one of the panel's pooled rows.
            LeaderboardElementView row = Engine.AddToScene<LeaderboardElementView>("LeaderboardElement");
            row.Init(new FBRankInfo() { Rank = 1, Name = "First", Score = 10, ProfileUrl = address + "late.png" });
            // The second Init replaces the player while the first picture is still on its way.
            row.Init(new FBRankInfo() { Rank = 2, Name = "Second", Score = 5, ProfileUrl = address + "now.png" });
            // Polls up to 100 times, each time sleeping 50 ms and running one frame, until a
            // picture is shown.
            for (int i = 0; i < 100 && row.ProfileImage.texture == null; i++)
            {
                Thread.Sleep(50);
                game.Run(GameSession.Step);
            }
            Texture shown = row.ProfileImage.texture;
            Assert.NotNull(shown);
            // Waits until both requests have been answered, including the late one.
            for (int i = 0; i < 100 && !answers.All(x => x.IsCompleted); i++)
            {
                Thread.Sleep(50);
            }
            Thread.Sleep(200);
            // Frames run after the late answer, so a late picture would show by now if the row
            // took it.
            game.Run(0.5f);
            // The row must still show the picture it first displayed, the second player's.
            Assert.Same(shown, row.ProfileImage.texture);
        }
        // Stopped after the session, once both answers have been sent.
        pictures.Stop();
    }
}
