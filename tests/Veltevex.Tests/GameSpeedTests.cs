using Assets.External.InAppPurchase;
using Melsatra;
using UnityEngine;
using VELTEVEX.Managers;
using VELTEVEX.Services;
using Xunit;

/// <summary>
/// J12 game speed x2.
/// </summary>
public class GameSpeedTests
{
    [Fact]
    public void BoughtGameSpeedIsKeptAndTheHudRunsTheGameAtDoubleSpeed()
    {
        using (var game = new GameSession())
        {
            ViewManager viewManager = game.Root.ViewManager;
            viewManager.HUDView.InitIAP();
            Assert.False(game.UserService.UserStats.EnabledGameSpeed);
            IAPManager.StorePays = true;
            try
            {
                SC.Resolve<IAPService>().Purchase(game.UserService.StoreProductList.Find(x => x.ProductType == "GameSpeed").Sku);
            }
            finally
            {
                IAPManager.StorePays = false;
            }
            Assert.True(game.UserService.UserStats.EnabledGameSpeed);

            viewManager.MainMenuView.CurrentMenuType = "HUD";
            viewManager.GameSpeed = 2;
            viewManager.CheckResumeGame();
            Assert.Equal(2f, Time.timeScale);
            viewManager.PauseGame();
            Assert.Equal(0f, Time.timeScale);
            viewManager.CheckResumeGame();
            game.Run(GameSession.Step);
            Assert.Equal(2 * GameSession.Step, Time.deltaTime, 5);
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                Assert.True(again.UserService.UserStats.EnabledGameSpeed);
            }
        }
    }
}
