/*
 * Offers a retry of the current wave through one of three paths: a free retry when the cooldown is
 * zero, a rewarded video, or a gem payment. Init loads the retry config, fills the cost and bonus
 * texts, and subscribes to gem and cooldown changes; RefreshButton then picks which buttons are
 * visible. Every path ends in HandleAdsWatched, which acts only while WatchingAds is true. It
 * clears that flag, runs the retry and closes both this panel and the lose panel.
 */
using System;
using DG.Tweening;
using VELTEVEX.Business;
using VELTEVEX.ViewDataBinding;
using Melsatra;
using Melsatra.SoundService;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views{
    public class TryAgainPanelView : BasePanelView {
        /// <summary>
        /// Resolved lazily through SC.TryResolve. While resolution fails, the field stays null and
        /// the lookup repeats on each access, so callers check for null.
        /// </summary>
        private Melsatra.AdsService.IAdsService _AdsService;
        private Melsatra.AdsService.IAdsService AdsService {
            get {
                if(_AdsService==null)
                    SC.TryResolve<Melsatra.AdsService.IAdsService>(out _AdsService);
                return _AdsService;
            }
        }
        
        public Text GemText;
        public Button TryAgainFreeButton;
        public GameObject TryAgainFreeBlock;
        public Text TryAgainFreeRemainTimeText;
        public Button TryAgainVideoButton;
        public Image TryAgainVideoBackground;
        public Text TryAgainVideoText;
        public Text TryAgainBonusText;
        public Button TryAgainGemButton;
        public Text TryAgainGemCostText;
        public Image RotateBg;
        /// <summary>
        /// Set true just before HandleAdsWatched is reached and cleared inside it, so the retry
        /// runs once per click. On the video path it also blocks a second PlayAd while one is
        /// playing.
        /// </summary>
        public bool WatchingAds;
        public void Init()
        {
            WatchingAds = false;
            RetryConfig = UserService.GetCurrentRetryConfig();

            TryAgainGemCostText.text = RetryConfig.GemCost.ToString();
            // The config value is scaled by 100 before formatting, e.g. 0.25 becomes "25" in the
            // text.
            TryAgainBonusText.text = string.Format(UserService.GetUIText("LoseWavePanelText3"),(UserService.GetGeneralConfig("RetryBonusAmount") * 100).ToString());
            
            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserService.UserData,() => UserService.UserData.UserGem,OnUserGemChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, int>(UserService.UserData,() => UserService.UserData.FreeRetryRemainTime,OnFreeRetryRemainTimeChanged));
            
            // Called once by hand so both texts are filled before the first change notification
            // arrives.
            OnUserGemChanged();
            OnFreeRetryRemainTimeChanged();
            
            RefreshButton();
            RefreshLanguage();
        }

        public void RefreshButton()
        {
            bool isFree = UserService.UserData.FreeRetryRemainTime==0;
            bool hasAds = AdsService!=null && AdsService.HasAds(VELTEVEXApplicationDetails.CurrentDetails.DefaultAdZoneKey);

            // Visibility: a zero cooldown shows only the free button. Otherwise the gem button is
            // always shown, plus the video button when an ad is ready or the block with the
            // remaining time when not.
            TryAgainFreeButton.gameObject.SetActive(isFree);
            
            TryAgainFreeBlock.SetActive(!isFree && !hasAds);

            TryAgainVideoButton.gameObject.SetActive(!isFree && hasAds);

            TryAgainGemButton.gameObject.SetActive(!isFree);
            
            // The show event is logged on every refresh while the video button is active, tagged
            // with the current map and wave.
            if(TryAgainVideoButton.gameObject.activeSelf)
                UserService.TapjoyTrackEvent("VideoRetryShow_",UserService.UserData.CurrentMapId,UserService.UserData.CurrentWave);
        }

        public void OnUserGemChanged()
        {
            GemText.text = Converters.ShortenNumberText(UserService.UserData.UserGem);
        }
        
        public void OnFreeRetryRemainTimeChanged()
        {
            TryAgainFreeRemainTimeText.text = Converters.UnitTimerText(UserService.UserData.FreeRetryRemainTime,true);
            
            // Buttons refresh here only when the cooldown reaches zero, which switches the panel
            // to the free-only layout.
            if(UserService.UserData.FreeRetryRemainTime==0)
                RefreshButton();
        }

        public void OnTryAgainFreeButtonClick()
        {
            UserService.RefreshFreeRetryCooldown();
            
            WatchingAds = true;
            HandleAdsWatched();
        }

        public void OnTryAgainVideoButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            // Ad availability is checked again at click time, since it may have changed after
            // RefreshButton ran; with no ad, the no-ads panel opens instead.
            if(AdsService==null || !AdsService.HasAds(VELTEVEXApplicationDetails.CurrentDetails.DefaultAdZoneKey))
            {
                ViewManager.NoAdsPanelView.Show();
                ViewManager.NoAdsPanelView.Init();
                return;
            }

            if (!WatchingAds)
            {
                UserService.TapjoyTrackEvent("VideoRetryPlay_",UserService.UserData.CurrentMapId,UserService.UserData.CurrentWave);
                
                WatchingAds = true;
                SoundManager.Pause();
                // The retry and the achievement update run in the ad's completion callback, after
                // sound resumes.
                AdsService.PlayAd(VELTEVEXApplicationDetails.CurrentDetails.DefaultAdZoneKey,(played) => {
                    SoundManager.Resume();
                    HandleAdsWatched();
                    UserService.UpdateAchievementAmount("WatchVideo");
                });
            }
        }

        public void OnTryAgainGemButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            
            // Without enough gems, the currency store opens preset to gems and this retry's cost.
            if (UserService.CanSpendGem(RetryConfig.GemCost))
            {
                UserService.SpendGem(RetryConfig.GemCost);
                WatchingAds = true;
                HandleAdsWatched();
            }
            else
            {
                ViewManager.CurrencyStorePanelView.Show();
                ViewManager.CurrencyStorePanelView.Init("Gem",RetryConfig.GemCost);
            }
        }

        public void HandleAdsWatched()
        {
            if (WatchingAds)
            {
                WatchingAds = false;
                UserService.CheckUpdateWaveRecord();
                // The wave record check runs before Retry restarts the current wave. The panels
                // close after the enemy view is reset, and the action goes back to WaveActive
                // last.
                UserService.Retry(UserService.UserData.CurrentWave, true);
                ViewManager.MapView.InitUpdateStandbyEnemyView();
                SoundManager.PlayMusic("background_music");
                Close();
                ViewManager.LoseWavePanelView.Close();
                UserService.UpdateGameAction("WaveActive");
            }
        }

        public RetryConfig RetryConfig { get; set; }

        public void Update()
        {
            if (RotateBg.gameObject.activeSelf)
                RotateBg.transform.localEulerAngles = new Vector3(0, 0, RotateBg.transform.localEulerAngles.z - .6f);
        }
    }


}
