/*
 * Tests the settings panel and related services on a live GameSession. This covers music and sound
 * switches with their volumes and saved preference, and leaderboard submission before and after
 * cheating. It also covers language choice surviving a reload, the rating flow's opened URLs, and
 * the notification text and bundle analytics flag.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Managers;
using VELTEVEX.Models;
using VELTEVEX.Services;
using VELTEVEX.Views;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SettingsSwitchMusicAndSoundAndSubmitTheLeaderboardScore()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            SettingPanelView settings = game.Root.ViewManager.SettingPanelView;
            // Init fills the labels from the current settings; a new game has music on.
            settings.Init();
            Assert.Equal("Music:On", settings.MusicText.text);

            // Each click flips its setting. Off sets the category volume to 0 and saves
            // music_volume as 0, where 1 is the default if the key is missing.
            settings.OnMusicButtonClick();
            settings.OnSoundButtonClick();
            Assert.Equal("Music:Off", settings.MusicText.text);
            Assert.Equal("Sound:Off", settings.SoundText.text);
            Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
            Assert.Equal(0f, AudioController.GetCategoryVolume("Sound"));
            Assert.Equal(0f, PlayerPrefs.GetFloat("music_volume", 1f));
            settings.OnMusicButtonClick();
            Assert.Equal(1f, AudioController.GetCategoryVolume("Music"));

            // The best score of the leaderboard (the stand-in keeps it in social.json); none after cheating.
            userService.UpdateEnemyKillCount(42);
            settings.OnLeaderboardButtonClick();
            userService.MarkUsedCheat();
            userService.UpdateEnemyKillCount(100);
            settings.OnLeaderboardButtonClick();
            Assert.Contains("\"LEADERBOARD_ID_PLACEHOLDER\":42", File.ReadAllText(Path.Combine(game.Folder, "social.json")));
        }
    }

    [Fact]
    public void TheChosenLanguageStaysAndGivesItsTexts()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            Assert.Equal("EN", userService.CurrentLanguage);
            Assert.Equal("Music", userService.GetUIText("MusicText"));
            Assert.Equal("Gem Pack", userService.GetOtherText("StoreProductName", 102));
            // An unknown key gives an empty string.
            Assert.Equal(string.Empty, userService.GetUIText("NoSuchText"));

            // The buffs HUDView.Init holds; the stand-in scene stops the start before it.
            game.Root.ViewManager.HUDView.DamageBuff = userService.GetUserBonus("DamageBuff");
            game.Root.ViewManager.HUDView.EarnCoinBuff = userService.GetUserBonus("EarnCoinBuff");
            SettingPanelView settings = game.Root.ViewManager.SettingPanelView;
            settings.Init();
            // The scene's language labels carry an Outline.
            foreach (Text label in new[] { settings.ENText, settings.ZHTWText, settings.ZHCNText, settings.FRText, settings.PTBRText, settings.JPText, settings.KRText })
            {
                label.gameObject.AddComponent<Outline>();
            }
            // French switches the panel texts at once. After a reload the language, other texts
            // and loading screen text are still French.
            settings.OnFRButtonClick();
            Assert.Equal("Musique:Activé", settings.MusicText.text);
            game.Quit();
            using (var again = new GameSession(game.Folder))
            {
                Assert.Equal("FR", again.UserService.CurrentLanguage);
                Assert.Equal("Pack de gemmes", again.UserService.GetOtherText("StoreProductName", 102));
                Assert.Equal("Chargement...", again.Root.ViewManager.LoadingScreenView.LoadingText.text);
            }
        }
    }

    [Fact]
    public void RatingFiveStarsOpensTheStoreAndLessOpensTheFeedbackMail()
    {
        using (var game = new GameSession())
        {
            ViewManager viewManager = game.Root.ViewManager;
            // Application.OpenURL is written to the console here, so Console is redirected to
            // capture it. The finally block puts the original writer back even when an assertion
            // fails.
            TextWriter console = Console.Out;
            StringWriter opened = new StringWriter();
            Console.SetOut(opened);
            try
            {
                // MapView after the first clear of map 1 wave 10.
                bool fiveStars = false;
                viewManager.RateUsPanelView.Show();
                viewManager.RateUsPanelView.Init(click => fiveStars = click);
                // Five stars passes true to the callback, hides the panel and opens an http URL
                // but no mailto.
                viewManager.RateUsPanelView.OnFiveStarClick();
                Assert.True(fiveStars);
                Assert.False(viewManager.RateUsPanelView.IsShowing());
                Assert.Contains("Application.OpenURL: http", opened.ToString());
                Assert.DoesNotContain("mailto:", opened.ToString());

                bool mailed = false;
                viewManager.RateUsPanelView.Show();
                viewManager.RateUsPanelView.Init(click =>
                {
                    viewManager.ThankForRatingPanelView.Show();
                    viewManager.ThankForRatingPanelView.Init(email => mailed = email);
                });
                // Fewer stars runs the callback, which opens the thank-you panel; sending feedback
                // there opens a mailto URL.
                viewManager.RateUsPanelView.OnOneToFourStarClick();
                Assert.True(viewManager.ThankForRatingPanelView.IsShowing());
                viewManager.ThankForRatingPanelView.OnSendFeedbackClick();
                Assert.True(mailed);
                Assert.Contains("Application.OpenURL: mailto:", opened.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }

    [Fact]
    public void NotificationTextsAndTheBundleAnalyticsSummary()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            // In English the notification text equals the first schedule row's TextEN; after
            // switching to JP it is empty.
            Assert.Equal(ScheduleNotificationDao.GetAll().First().TextEN, ((UserService)userService).GetRandomScheduleNotification());

            // The bundles' A/B summary: the starter offer ran out (UpdateGameProgress), later the
            // seller bundle was shown and declined (SalesmanBundlePanelView.OnRejectButtonClick).
            userService.GetAvailableUserStoreProductBundle().RemainTime = 0;
            // Logging the expired starter bundle 301 alone leaves LogIapAB false. It becomes true
            // only after the seller bundle is shown and logged.
            userService.LogBundle(301);
            Assert.False(userService.UserStats.LogIapAB);
            userService.EnableSellerBundleShow();
            userService.LogBundle(userService.GetSellerStoreProduct().StoreProductId);
            Assert.True(userService.UserStats.LogIapAB);

            userService.SetLanguage("JP");
            Assert.Equal(string.Empty, ((UserService)userService).GetRandomScheduleNotification());
        }
    }
}
