using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    /// <summary>
    /// Shown when the last wave of a normal map is cleared; the player goes on by picking the next
    /// map.
    /// </summary>
    public class FinishMapPanelView : BasePausePanelView
    {
        public Image WaveBg;

        public void Init()
        {
            ViewManager.TransitionOverlayView.ShowBlackOutOverlay();
            string mapLevel = UserService.GetMap(UserService.UserData.CurrentMapId).MapLevel;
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

        /// <summary>
        /// The panel stays open under the map list; SelectMapPanelView.SelectMap closes it.
        /// </summary>
        public void OnContinueButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.SelectMapPanelView.Init(false);
            ViewManager.SelectMapPanelView.Show();
        }
    }
}
