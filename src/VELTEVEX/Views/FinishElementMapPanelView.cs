using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    /// <summary>
    /// Shown when the boss of an element map is beaten, after ViewManager.ShowFinishMapPanel has
    /// submitted the damage and paid the rank reward; the player goes on by picking a map.
    /// </summary>
    public class FinishElementMapPanelView : BasePausePanelView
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
        public void OnBtnSelectMapClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.SelectMapPanelView.Init(false);
            ViewManager.SelectMapPanelView.Show();
        }
    }
}
