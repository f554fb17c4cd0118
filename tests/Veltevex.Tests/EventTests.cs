using System;
using System.IO;
using Melsatra;
using VELTEVEX.Business;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Services;
using VELTEVEX.Views;
using Xunit;

/// <summary>
/// Tests the event service against an events.json file in the data folder. The file holds one event
/// whose StartBuyTime and EndTime are Unix seconds taken from the current clock. NewFolderWithEvent
/// writes the first announcement, and a test rewrites or deletes the file and calls
/// RefreshFromServer to announce a new run or an end. The tests check that caught knomes give
/// stones that pay for the ultra tower's summons, that a new run resets the per-run counts but
/// keeps the stones on the tower, and that an event starting while its panel is open shows no
/// Summon button for a fully levelled tower.
/// </summary>
public class EventTests
{
    // The event server's announcement (the stand-in reads events.json in the data folder).
    private static string NewFolderWithEvent(long startBuyTime, long endTime)
    {
        // The folder uses the same naming as DataFolder, and the session's DataFolder deletes it
        // when disposed.
        string folder = Path.Combine(Path.GetTempPath(), "veltevex-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "events.json"), "[{\"EventId\":1,\"StartBuyTime\":" + startBuyTime + ",\"EndTime\":" + endTime + "}]");
        return folder;
    }

    [Fact]
    public void KnomesDropStonesThatSummonTheUltraTower()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // Started a minute ago and ending in an hour, so the event is running.
        using (var game = new GameSession(NewFolderWithEvent(now - 60, now + 3600)))
        {
            IUserService userService = game.UserService;
            ServerEventService events = SC.Resolve<ServerEventService>();
            Assert.True(events.EventOn);
            Assert.False(events.IsEventWaitingStart());
            // The remaining time counts down to EndTime. The span of 3590 to 3600 allows for the
            // wall-clock seconds that pass during the start.
            Assert.InRange(events.GetEventRemainTime(), 3590, 3600);
            UserTower ultra = userService.GetUserTower(events.TowerId);
            Assert.Equal("Ultra", ultra.Tower.Rarity);
            Assert.Equal("Ultra", userService.GetEnemy(events.EnemyId).EnemyType);

            // EnemyView.DespawnEnemy for a caught knome.
            int stones = events.CanEarnStone();
            // A caught knome drops between 1 and 3 stones.
            Assert.InRange(stones, 1, 3);
            events.EarnStone(stones);
            UserEvent userEvent = userService.GetUserEvent(events.EventId);
            Assert.Equal(1, userEvent.KnomesCaught);
            Assert.Equal(stones, userEvent.UltraStoneEarn);
            Assert.Equal(stones, ultra.UltraCurrency);
            // The first drop alone does not cover the next level, so no summon is offered yet.
            Assert.Null(userService.GetCanSummonEventTower());

            // SpEventMainPanelView.OnBtnSummonNowClick once the stones cover the next level.
            events.EarnStone(ultra.NextTowerGachaLevel.PieceCount);
            Assert.Same(userEvent, userService.GetCanSummonEventTower());
            userService.GachaTowerPiece("Stone", ultra.NextTowerGachaLevel.PieceCount, "Ultra", ultra.TowerId);
            Assert.True(ultra.IsOwned);
            // The summon spends PieceCount, so the first drop is left. For example, 2 + PieceCount
            // − PieceCount leaves 2.
            Assert.Equal(stones, ultra.UltraCurrency);
        }
    }

    [Fact]
    public void ANewRunOfTheEventStartsItsCountsAgainAndAnEndedEventDropsNothing()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        using (var game = new GameSession(NewFolderWithEvent(now - 60, now + 3600)))
        {
            ServerEventService events = SC.Resolve<ServerEventService>();
            UserEvent userEvent = game.UserService.GetUserEvent(events.EventId);
            events.EarnStone(2);

            // The next run is announced: counts start over, offers wait for its start.
            File.WriteAllText(Path.Combine(game.Folder, "events.json"), "[{\"EventId\":1,\"StartBuyTime\":" + (now + 600) + ",\"EndTime\":" + (now + 3600) + "}]");
            events.RefreshFromServer();
            Assert.True(events.EventOn);
            Assert.True(events.IsEventWaitingStart());
            // While the event waits, the remaining time counts down to the start, not to the end.
            Assert.InRange(events.GetEventRemainTime(), 590, 600);
            Assert.Equal(0, userEvent.KnomesCaught);
            Assert.Equal(0, userEvent.UltraStoneEarn);
            // The per-run counts are reset, but the 2 stones on the tower are kept.
            Assert.Equal(2, game.UserService.GetUserTower(events.TowerId).UltraCurrency);

            File.Delete(Path.Combine(game.Folder, "events.json"));
            // With no file, the refresh turns the event off: it drops no stones and spawns no
            // enemies.
            events.RefreshFromServer();
            Assert.False(events.EventOn);
            Assert.Equal(0, events.CanEarnStone());
            Assert.False(events.CanSpawnEnemy());
        }
    }

    [Fact]
    public void AnEventStartingWhileItsPanelIsOpenOffersNoSummonForAMaxedTower()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        using (var game = new GameSession(NewFolderWithEvent(now + 600, now + 3600)))
        {
            IUserService userService = game.UserService;
            ServerEventService events = SC.Resolve<ServerEventService>();
            UserTower ultra = userService.GetUserTower(events.TowerId);
            // Summons until no next level is left. The 100-pass limit makes a level list that
            // never ends fail at the assert instead of hanging.
            for (int i = 0; i < 100 && ultra.NextTowerGachaLevel != null; i++)
            {
                userService.GachaTowerPiece("Stone", 0, "Ultra", ultra.TowerId);
            }
            Assert.Null(ultra.NextTowerGachaLevel);
            SpEventMainPanelView panel = game.Root.ViewManager.SpEventMainPanelView;
            // The three stars stand for the scene's.
            for (int i = 0; i < 3; i++)
            {
                panel.ImageStars.Add(new GameObject("Star").AddComponent<Image>());
            }
            panel.Show();
            panel.Init();
            Assert.False(panel.BtnSummon.gameObject.activeSelf);

            // Moves the start to ten seconds ago, so the event begins while the panel is open.
            File.WriteAllText(Path.Combine(game.Folder, "events.json"), "[{\"EventId\":1,\"StartBuyTime\":" + (now - 10) + ",\"EndTime\":" + (now + 3600) + "}]");
            events.RefreshFromServer();
            // Runs frames so the open panel can react to the refreshed event.
            game.Run(0.5f);
            Assert.True(panel.SpStartedContainer.gameObject.activeSelf);
            // The tower is fully levelled, so the started panel offers OK instead of Summon.
            Assert.False(panel.BtnSummon.gameObject.activeSelf);
            Assert.True(panel.BtnOkay.gameObject.activeSelf);
        }
    }
}
