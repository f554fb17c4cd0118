using UnityEngine;
using VELTEVEX.Managers;
using VELTEVEX.Views;
using Xunit;

/// <summary>
/// J12 game speed x2.
/// </summary>
public class GameSpeedTests
{
    [Fact]
    public void TheHudSpeedButtonRunsTheGameAtDoubleSpeedAndBack()
    {
        using (var game = new GameSession())
        {
            ViewManager viewManager = game.Root.ViewManager;
            HUDView hud = viewManager.HUDView;
            // The scene's speed button shakes (ShakeObject) until it is first pressed.
            hud.GameSpeedButton.gameObject.AddComponent<ShakeObject>();
            game.UserService.EnableGameSpeed();
            // The HUD is the menu on screen once the scene is up.
            viewManager.MainMenuView.CurrentMenuType = "HUD";

            hud.OnGameSpeedButtonClick();
            Assert.Equal(2f, Time.timeScale);
            Assert.Equal("2x", hud.GameSpeedText.text);
            Assert.True(hud.GameSpeedButton.gameObject.activeSelf);
            viewManager.PauseGame();
            Assert.Equal(0f, Time.timeScale);
            viewManager.CheckResumeGame();
            Assert.Equal(2f, Time.timeScale);
            hud.OnGameSpeedButtonClick();
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("1x", hud.GameSpeedText.text);
        }
    }
}
