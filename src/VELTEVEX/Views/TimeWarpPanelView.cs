/*
 * Offers restart options: wave 1, the last checkpoint (the first wave of the current block of
 * ten), or map selection. Init computes _lastCheckPoint from UserData.CurrentWave and chooses
 * which buttons show, based on whether map 1 has been completed. Each restart handler closes the
 * lose-wave panel, updates the wave record, retries from its wave, restores obstacles and
 * re-enters tower setup before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
using VELTEVEX.Services;
using Melsatra;

namespace VELTEVEX.Views
{
    public class TimeWarpPanelView : BasePanelView 
    {
        public Image RotateBg;
        public Button SelectMapButton;
        public Button FirstWaveButton;
        public Text FirstWaveText;
        public Button LastCheckPointButton;
        public Text LastCheckPointText;

        private int _lastCheckPoint;

        public TimeWarpPanelView() 
        {
        }
        public void Init()
        {
            // A multiple of ten counts as the last wave of its block: wave 20 gives 11 and wave 10
            // gives 1. Other waves use their own block, so wave 23 gives 21.
            if (UserService.UserData.CurrentWave % 10 == 0)
            {
                _lastCheckPoint = (UserService.UserData.CurrentWave - 1) / 10 * 10 + 1;
            }
            else
            {
                _lastCheckPoint = UserService.UserData.CurrentWave / 10 * 10 + 1;
            }

            FirstWaveText.text = string.Format(UserService.GetUIText("WaveText"), 1);
            LastCheckPointText.text = string.Format(UserService.GetUIText("WaveText"), _lastCheckPoint);

            UserMap userMap = UserService.GetUserMap(1);

            // The first-wave button appears only when map 1 was never completed and the checkpoint
            // is past wave 1; for example, wave 7 gives checkpoint 1, so it is hidden.
            FirstWaveButton.gameObject.SetActive(userMap.CompleteCount == 0 && _lastCheckPoint > 1);
            SelectMapButton.gameObject.SetActive(userMap.CompleteCount > 0);

            // Shifts the checkpoint button 135 units right when another button is visible beside
            // it, and centers it otherwise.
            LastCheckPointButton.GetComponent<RectTransform>().anchoredPosition = 
                FirstWaveButton.gameObject.activeSelf || SelectMapButton.gameObject.activeSelf ? 
                    new Vector2(135.0f, 0.0f) : 
                    Vector2.zero;
        
            RefreshLanguage();
        }
        public void OnSelectMapButtonClick()
        {
            ViewManager.SelectMapPanelView.Init(false);
            ViewManager.SelectMapPanelView.Show();
        }
        public void OnFirstWaveButtonClick()
        {
            ViewManager.LoseWavePanelView.Close();

            UserService.CheckUpdateWaveRecord();
            UserService.Retry(1, false);
            ViewManager.MapView.RestoreAllObstacleView(false);
           
            SoundManager.PlayMusic("background_music");
            ViewManager.TransitionOverlayView.ShowBlackOutOverlay(null);
            ViewManager.MainMenuView.EnterTowerSetupMode();

            Close();
        }
        public void OnHalfProgressButtonClick()
        {
            ViewManager.LoseWavePanelView.Close();

            UserService.CheckUpdateWaveRecord();
            // Same sequence as the first-wave handler, retrying from the computed checkpoint.
            UserService.Retry(_lastCheckPoint, false);
            ViewManager.MapView.RestoreAllObstacleView(false);

            SoundManager.PlayMusic("background_music");
            ViewManager.TransitionOverlayView.ShowBlackOutOverlay(null);
            ViewManager.MainMenuView.EnterTowerSetupMode();

            Close();
        }
        public void Update()
        {
            if (RotateBg.gameObject.activeSelf)
            {
                // Turns 0.6 degrees clockwise each frame, so the speed follows the frame rate and
                // ignores timeScale.
                RotateBg.transform.localEulerAngles = new Vector3(0.0f, 0.0f, RotateBg.transform.localEulerAngles.z - 0.6f);
            }
        }
    }
}
