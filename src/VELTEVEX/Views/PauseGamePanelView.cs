/*
 * Pause panel that shows an achievement notice from UserData.HasAchievementReward, kept current by
 * a weak property subscription. The setting and achievement buttons close this panel, then show
 * and initialize their target panel. The server mail button only plays a sound.
 */
using System;
using DG.Tweening;
using VELTEVEX.Business;
using Melsatra;
using UnityEngine;

namespace VELTEVEX.Views
{
    public class PauseGamePanelView : BasePausePanelView
    {
        public GameObject AchievementNotice;
        public void Init()
        {


            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserData,
                                                            () => UserService.UserData.HasAchievementReward,
                                                            OnHasAchievementRewardChanged));
            // Called once directly so the notice matches the current value before any change
            // fires.
            OnHasAchievementRewardChanged();

        }

        public void OnHasAchievementRewardChanged(){
            AchievementNotice.SetActive(UserService.UserData.HasAchievementReward);
        }

        public void OnSettingButtonClick()
        {
            Close();
            SoundManager.PlayButtonGeneral();
            ViewManager.SettingPanelView.Show();
            ViewManager.SettingPanelView.Init();
        }

        public void OnServerMailButtonClick()
        {
            SoundManager.PlayButtonGeneral();
        }

        public void OnAchievementButtonClick()
        {
            Close();
            SoundManager.PlayButtonGeneral();
            ViewManager.AchievementPanelView.Show();
            ViewManager.AchievementPanelView.Init();
        }

    }
}
