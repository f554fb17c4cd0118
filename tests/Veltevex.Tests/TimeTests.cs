/*
 * Checks offline time catch-up and saving on quit, pause and back. Timers such as the free-retry
 * cooldown, the bundle countdown and the game time run during play and stop during an application
 * pause. On resume or restart they are moved forward by the time since SignOutTime. Crash drops
 * the database connection and resets the engine without quitting, so a later session sees only
 * what a quit or pause already committed.
 */
using System;
using System.IO;
using Melsatra;
using SQLite;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Services;
using UnityEngine;
using Xunit;

/// <summary>
/// J16 Time / offline, J25 Back button / quit / pause.
/// </summary>
public class TimeTests
{
    [Fact]
    public void TimersRunWhilePlayingAndCatchUpTheTimeAway()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            UserData userData = userService.UserData;
            CloudSaveTests.FinishTutorial(userService);
            // Starts the 300-second free-retry cooldown, so the 6 seconds played next leave about
            // 294.
            userService.RefreshFreeRetryCooldown();
            UserStoreProductBundle bundle = userService.GetAvailableUserStoreProductBundle();
            int bundleTime = bundle.RemainTime;

            game.Run(6f);
            Assert.InRange(userData.FreeRetryRemainTime, 293, 295);
            Assert.InRange(bundle.RemainTime, bundleTime - 7, bundleTime - 5);

            // While paused, play time passes but the retry timer is not counted down, as the Equal
            // check below shows.
            Engine.SendApplicationPause(true);
            int retryTime = userData.FreeRetryRemainTime;
            bundleTime = bundle.RemainTime;
            float gameTime = userData.GameTime;
            game.Run(3f);
            Assert.Equal(retryTime, userData.FreeRetryRemainTime);
            // Moving SignOutTime 100 seconds back makes resuming count down 100 seconds at once on
            // the retry timer, the bundle timer and the game time, each within one second.
            userData.SignOutTime = DateTime.Now.AddSeconds(-100);
            Engine.SendApplicationPause(false);
            Assert.InRange(userData.FreeRetryRemainTime, retryTime - 101, retryTime - 99);
            Assert.InRange(bundle.RemainTime, bundleTime - 101, bundleTime - 99);
            Assert.InRange(GameTime.CurrentGameTime, gameTime + 99, gameTime + 101);

            retryTime = userData.FreeRetryRemainTime;
            game.Quit();
            using (var connection = new SQLiteConnection(Path.Combine(game.Folder, "veltevex.db")))
            {
                // The sign-out time is stored as DateTime ticks, so moving it back 150 seconds in
                // the database makes the next start catch up 150 seconds, with a few seconds'
                // margin for the restart itself.
                connection.Execute("UPDATE user_data SET sign_out_time = ?", DateTime.Now.AddSeconds(-150).Ticks);
            }
            using (var again = new GameSession(game.Folder))
            {
                Assert.InRange(again.UserService.UserData.FreeRetryRemainTime, retryTime - 153, retryTime - 149);
            }
        }
    }

    /// <summary>
    /// Ends the process without quitting: what was not committed is lost.
    /// </summary>
    private static void Crash(GameSession game)
    {
        // Closing the connection before the reset means nothing else is written, which imitates a
        // process killed without quitting.
        game.Root.Database.Disconnect();
        Engine.Reset();
    }

    [Fact]
    public void BackOffersToQuitAndQuittingOrPausingSavesTheGame()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            ViewManager viewManager = game.Root.ViewManager;
            CloudSaveTests.FinishTutorial(userService);
            viewManager.LoadingScreenView.PlayCloseAnimation();
            game.Run(1.5f);
            userService.EarnCoin(1000);

            // Back opens the quit panel, sets timeScale to 0 and halves the music volume to 0.5.
            viewManager.BackButtonClick();
            Assert.True(viewManager.QuitGamePanelView.IsShowing());
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0.5f, game.Root.SoundManager.MusicVolume);
            viewManager.QuitGamePanelView.OnYesButtonClick();
            // Yes on the quit panel sets SignOutTime to now, within one second, and saves the game
            // before the crash that follows.
            DateTime signOutTime = userService.UserData.SignOutTime;
            Assert.InRange((DateTime.Now - signOutTime).TotalSeconds, 0, 1);
            Crash(game);

            using (var again = new GameSession(game.Folder))
            {
                userService = again.UserService;
                // The reloaded coins include the 1000 earned before quitting, and the reloaded
                // SignOutTime equals the one saved at quit.
                Assert.Equal(1100, userService.UserData.UserCoin);
                Assert.Equal(signOutTime, userService.UserData.SignOutTime);
                userService.EarnGem(7);
                // The pause saves the 7 gems earned just before it, so the third session reads 57
                // even though this one crashes without quitting.
                Engine.SendApplicationPause(true);
                Crash(again);

                using (var third = new GameSession(game.Folder))
                {
                    Assert.Equal(57, third.UserService.UserData.UserGem);
                }
            }
        }
    }
}
