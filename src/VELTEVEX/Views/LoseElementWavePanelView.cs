/*
 * Panel shown after losing a wave: Init darkens the screen, plays the lose sound and picks a
 * background for the current map's level, and its buttons retry the same map or reopen map
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class LoseElementWavePanelView : BasePausePanelView
    {
        public Image WaveBg;

        public void Init()
        {
            ViewManager.TransitionOverlayView.ShowBlackOutOverlay();
            SoundManager.Play("sfx_lose_wave");
            string mapLevel = UserService.GetMap(UserService.UserData.CurrentMapId).MapLevel;
            // A MapLevel other than "Normal" or "Hard" leaves the sprite unchanged.
            switch (mapLevel)
            {
                case "Normal":
                    WaveBg.sprite = ViewManager.UIAtlas.GetSprite("prestige_wave_bg");
                    break;
                case "Hard":
                    WaveBg.sprite = ViewManager.UIAtlas.GetSprite("prestige_wave_bg_hard");
                    break;
            }

            RefreshLanguage();
        }

        public void OnBtnTryAgainClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.SelectMapPanelView.SelectMap(UserService.UserData.CurrentMapId);
        }

        public void OnBtnSelectMapClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.SelectMapPanelView.Init(false);
            ViewManager.SelectMapPanelView.Show();
        }
    }
}
