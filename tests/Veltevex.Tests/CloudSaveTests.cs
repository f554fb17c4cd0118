/*
 * Drives the cloud-save flows through the panel views of a running game, the way a player's clicks
 * would: a Facebook login with saving, finding and restoring a save; the once-a-day Facebook share
 * and invite rewards; and an iCloud upload from settings that a new player restores on a first
 * start. A restore restarts the game, so Restarted runs frames until the new ProjectRoot exists
 * and returns it. Because GameSession.Dispose only disconnects the database of the root it
 * started, each restore test closes the new root's database itself. FinishTutorial is shared with
 * MapTests.
 */
using System.IO;
using Melsatra;
using UnityEngine;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Models;
using VELTEVEX.Services;
using VELTEVEX.Views;
using Xunit;

public class CloudSaveTests
{
    // A player past the tutorial: until then every start puts the currencies back.
    internal static void FinishTutorial(IUserService userService)
    {
        // Marks every tutorial entry finished and saves it through its DAO, so that the next start
        // reads the tutorial as done.
        foreach (UserTutorial userTutorial in userService.UserTutorialDict.Values)
        {
            userTutorial.ActionType = UserTutorial.Finished;
            UserTutorialDao.Save(userTutorial);
        }
    }

    // A restore starts the game again; the test closes the database of the new start.
    private static ProjectRoot Restarted(GameSession game)
    {
        // Three seconds of frames, the same span the GameSession constructor runs for a start.
        game.Run(3f);
        ProjectRoot root = GameObject.Find("ProjectRoot").GetComponent<ProjectRoot>();
        // A different root proves that the restore really started the game again.
        Assert.NotSame(game.Root, root);
        return root;
    }

    [Fact]
    public void FacebookSaveComesBackOnLoginAndRestore()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            ViewManager viewManager = game.Root.ViewManager;
            VeltevexFacebookService facebook = SC.Resolve<VeltevexFacebookService>();
            FinishTutorial(userService);

            // SettingPanelView.OnFBConnectClick.
            viewManager.ShowFBLogin();
            viewManager.FBLoginPanelView.OnBtnConnectNowClick();
            Assert.True(facebook.IsLoggedIn);
            viewManager.FBLoginSuccessPanelView.OnBtnOKClick();
            Assert.False(facebook.IsFoundSave);

            // Expected gems after the restore. With 200 gems, for example, the save is taken at
            // 1200, the spend commits 200, and the restore must bring back 1200.
            long gems = userService.UserData.UserGem + 1000;
            userService.EarnGem(1000);
            bool saved = false;
            facebook.SaveData(success => saved = success);
            Assert.True(saved);
            userService.SpendGem(1000);
            // Both commits write the spend to the local database, so the 1200 can only come from
            // the cloud save.
            userService.CommitUnitOfWork();
            userService.CommitDatabase();

            viewManager.ShowFBLogin();
            viewManager.FBLoginPanelView.OnBtnConnectNowClick();
            viewManager.FBLoginSuccessPanelView.OnBtnOKClick();
            // The second login now finds the save made above.
            Assert.True(facebook.IsFoundSave);
            // The panel shows the saved gem count in its shortened number form.
            Assert.Equal(gems.ShortenNumberText(), viewManager.FBSaveFoundPanelView.GemsText.text);
            // The found save is not overwritten before the player has chosen.
            facebook.SaveData(success => saved = success);
            Assert.False(saved);

            viewManager.FBSaveFoundPanelView.OnBtnRestoreClick();
            viewManager.FBRestoreSavePanelView.OnBtnYesClick();
            ProjectRoot restored = Restarted(game);
            // game.UserService resolves from the container again and so reads the restarted game's
            // data.
            Assert.Equal(gems, game.UserService.UserData.UserGem);
            Assert.False(facebook.IsFoundSave);
            restored.Database.Disconnect();
        }
    }

    [Fact]
    public void FacebookShareOnceADayAndInvitesEarnGems()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            ViewManager viewManager = game.Root.ViewManager;
            // Logs in directly, without going through the login panels.
            SC.Resolve<VeltevexFacebookService>().Login(null);

            Assert.True(userService.CanShareFBPost());
            viewManager.FBSharePanelView.OnBtnShareClick();
            // After one share the same day, sharing is no longer offered.
            Assert.False(userService.CanShareFBPost());

            // Thirty friends accepted, the tower for the first twenty already claimed.
            File.WriteAllText(Path.Combine(game.Folder, "facebook.json"), "{\"AcceptedInviteCount\":30}");
            userService.IncrementInviteCount();
            long gems = userService.UserData.UserGem;
            viewManager.FBInviteFriendPanelView.Init();
            Assert.Equal("10/10", viewManager.FBInviteFriendPanelView.TextInvitedCount.text);
            viewManager.FBInviteFriendPanelView.OnBtnInviteOrClaimClick();
            // Thirty accepted with twenty already counted leaves 10 of 10. Claiming pays 10 gems,
            // raises InviteRewardCount to 2 and sets the progress back to 0/10.
            Assert.Equal(gems + 10, userService.UserData.UserGem);
            Assert.Equal(2, userService.UserData.InviteRewardCount);
            Assert.Equal("0/10", viewManager.FBInviteFriendPanelView.TextInvitedCount.text);
        }
    }

    [Fact]
    public void ICloudUploadFromSettingsComesBackOnRestore()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            ViewManager viewManager = game.Root.ViewManager;
            FinishTutorial(userService);
            long gems = userService.UserData.UserGem + 1000;
            userService.EarnGem(1000);

            // The settings button opens the cloud panel with its backup part shown.
            viewManager.SettingPanelView.OnCloudSaveButtonClick();
            Assert.True(viewManager.CloudActionPanelView.BackupContainer.activeSelf);
            viewManager.CloudActionPanelView.OnUploadButtonClick();
            Assert.Equal("Cloud save success!", viewManager.CloudActionPanelView.ResultText.text);
            // A successful upload records its date in PlayerPrefs.
            Assert.True(PlayerPrefs.HasKey("last_cloud_save_date"));


            // A new player's first start in a folder holding only the cloud save.
            string folder = game.Folder + "-new";
            Directory.CreateDirectory(folder);
            // Only the cloud save is copied, so the new folder has no database and the start runs
            // as a first launch.
            File.Copy(Path.Combine(game.Folder, "icloud.txt"), Path.Combine(folder, "icloud.txt"));
            // Quit saves and disconnects the first game before the second session resets the
            // engine and starts in the new folder.
            game.Quit();
            using (var newGame = new GameSession(folder))
            {
                CloudActionPanelView panel = newGame.Root.ViewManager.CloudActionPanelView;
                // On a first start that finds a cloud save, the panel opens by itself with its
                // restore part shown.
                Assert.True(panel.IsShowing());
                Assert.True(panel.RestoreContainer.activeSelf);
                panel.OnRestoreButtonClick();
                ProjectRoot restored = Restarted(newGame);
                Assert.Equal(gems, newGame.UserService.UserData.UserGem);
                restored.Database.Disconnect();
            }
        }
    }
}
