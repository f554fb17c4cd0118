/*
 * Lose-wave panel that darkens the screen, plays the lose sound and picks a background by map
 * level, then fills in the reached wave, the retry bonus as a percentage and a new-record flag.
 * Its buttons open the time-warp or try-again panels, calling Show before Init.
 */
using System;
using VELTEVEX.Business;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class LoseWavePanelView : BasePausePanelView
    {
        public Image WaveBg;

        public Text TitleText;
        
        public Text NewRecordText;

        public Text TryAgainBonusText;

        public void Init()
        {
            ViewManager.TransitionOverlayView.ShowBlackOutOverlay();
            SoundManager.Play("sfx_lose_wave");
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
            TitleText.text = String.Format(UserService.GetUIText("WaveText"), UserService.UserData.CurrentWave);
            // The config value is multiplied by 100 for display, so 0.25 shows as 25.
            TryAgainBonusText.text = String.Format(UserService.GetUIText("LoseWavePanelText3"), (UserService.GetGeneralConfig("RetryBonusAmount") * 100).ToString());
            UserMap userMap=UserService.GetUserMap(UserService.UserData.CurrentMapId);
            // The flag appears only when the current wave is strictly above the stored record, so
            // wave 12 against a record of 12 shows nothing.
            NewRecordText.gameObject.SetActive(UserService.UserData.CurrentWave > userMap.WaveRecord);
            RefreshLanguage();
        }

        public void OnTimeWarpButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.TimeWarpPanelView.Show();
            ViewManager.TimeWarpPanelView.Init();
        }

        public void OnTryAgainButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.TryAgainPanelView.Show();
            ViewManager.TryAgainPanelView.Init();
        }
    }
}
