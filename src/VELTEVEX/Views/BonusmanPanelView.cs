/*
 * Runs a timed bonus offer. Init reads the user's current bonus, fills the reward display, starts
 * a 20 s countdown and subscribes to the bonus's ActionType. Watching an ad grants the reward and
 * opens the earn panel, while rejecting or letting the countdown run out reports LeaveSadly. The
 * panel closes only through HandleClose, which is reached when ActionType turns to Leave or
 * LeaveSadly or after a reward is granted. The dialog must be in its Explain animation for clicks
 * and closing to act.
 */
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
using Melsatra;
using Melsatra.AdsService;
using DG.Tweening;

namespace VELTEVEX.Views
{
    public class BonusmanPanelView : BasePanelView
    {
        private IAdsService _AdsService;

        public Image CountdownBar;
        public GameObject CurrencyContainer, BuffContainer;
        public Image CurrencyIcon, BuffIcon;
        public Text CurrencyAmountText, BuffAmountText;
        public Text DescriptionText;
        public DialogAnimator DialogAnimator;
        public Text DialogText;
        public Image RotateBg;

        private IAdsService AdsService
        {
            get
            {
                if (_AdsService == null)
                {
                    SC.TryResolve(out _AdsService);
                }
                return _AdsService;
            }
        }

        public UserBonusman UserBonusman { get; set; }
        public bool WatchingAds;

        private float _remainTime, _totalTime;

        public void Init()
        {
            UserBonusman = UserService.UserBonusman;
            WatchingAds = false;

            // Currency bonuses use the UI atlas and show the amount. Buffs use the icon atlas and
            // show Amount + 1, so Amount 1 reads x2. Stone shows the ultra stone of the event's
            // tower and stays blank if no tower is found. Any other type leaves both containers as
            // they were.
            switch(UserBonusman.Bonus.BonusType)
            {
                case "Coin":
                case "Gem":
                case "Orb":
                    CurrencyContainer.SetActive(true);
                    BuffContainer.SetActive(false);

                    CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_" + UserBonusman.Bonus.BonusType.ToLower());
                    CurrencyAmountText.text = "x" + Converters.ShortenNumberText(UserBonusman.Amount);
                    break;

                case "DamageBuff":
                case "EarnCoinBuff":
                    CurrencyContainer.SetActive(false);
                    BuffContainer.SetActive(true);

                    BuffIcon.sprite = ViewManager.IconAtlas.GetSprite("icon_" + UserBonusman.Bonus.BonusType.ToLower());
                    BuffIcon.SetNativeSize();
                    BuffAmountText.text = "x" + (UserBonusman.Amount + 1);
                    break;

                case "Stone":
                    CurrencyContainer.SetActive(true);
                    BuffContainer.SetActive(false);

                    var userEvent = UserService.GetUserEvent(UserBonusman.Bonus.EventId);
                    var userTower = UserService.GetUserTower(userEvent.Event.TowerId);
                    if(userTower != null)
                    {
                        CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(userTower.Tower.UltraStoneSpriteName);
                        CurrencyAmountText.text = "x" + Converters.ShortenNumberText(UserBonusman.Amount);
                    }
                    break;
            }

            UserService.TapjoyTrackEvent("VideoBonusShow_", 1, 0, UserBonusman.Bonus.BonusType);

            DescriptionText.text = UserService.GetOtherText("BonusDescription", UserBonusman.Bonus.BonusId);
            DialogText.text = UserService.GetOtherText("BonusDialog", UserBonusman.Bonus.BonusId);

            _remainTime = _totalTime = 20;
            UpdateCountdownBar();

            // The subscription goes into the disposables, so the ClearDisposables call in
            // HandleClose stops further ActionType callbacks.
            AddDisposable(PropertyWeakSubscription.Subscribe(UserBonusman, () => UserBonusman.ActionType, OnActionTypeChanged));

            RefreshLanguage();
        }

        public void OnActionTypeChanged()
        {
            if(UserBonusman.ActionType == "Leave" || UserBonusman.ActionType == "LeaveSadly")
            {
                HandleClose();
            }
        }

        public void HandleClose()
        {
            // Acts only during Explain, which keeps the several paths into this method from
            // starting the closing animation while it is already underway.
            if (DialogAnimator.CurrentAnimation == "Explain")
            {
                SoundManager.PlayButtonClose();
                ClearDisposables();
                DialogAnimator.StopAnimation();
                DialogAnimator.PlayAnimation("ExplainEnd");
                DialogAnimator.AppendAnimation("None", true);
                // The 0.15 s tween serves as the delay before Close. SetUpdate(true) lets it
                // finish even when Time.timeScale is 0.
                DialogAnimator.transform.DOScale(1, 0.15f).SetUpdate(true).OnComplete(Close);
            }
        }

        public void OnWatchAdsButtonCLick()
        {
            if(DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            // With no ad service, or no ad ready for the default zone, the player is sent to the
            // no-ads panel and the offer stays open.
            if(AdsService == null || !AdsService.HasAds(VELTEVEXApplicationDetails.CurrentDetails.DefaultAdZoneKey))
            {
                ViewManager.NoAdsPanelView.Show();
                ViewManager.NoAdsPanelView.Init();
                return;
            }

            if (!WatchingAds)
            {
                WatchingAds = true;

                UserService.TapjoyTrackEvent("VideoBonusPlay_", 1, 0, UserBonusman.Bonus.BonusType);

                SoundManager.PlayButtonGeneral();
                SoundManager.Pause();
                // Both this callback and the 2 s unscaled tween below call HandleAdsWatched.
                // Whichever comes first grants the reward, and the flag turns the second call into
                // a no-op.
                AdsService.PlayAd(VELTEVEXApplicationDetails.CurrentDetails.DefaultAdZoneKey, (played) => {
                    SoundManager.Resume();
                    HandleAdsWatched();
                });
                transform.DOScale(1, 2).SetUpdate(true).OnComplete(HandleAdsWatched);
            }
            
        }

        public void HandleAdsWatched()
        {
            if (WatchingAds)
            {
                Debug.Log("update ads achievement");
                // Cleared first so that the second caller returns at once.
                WatchingAds = false;
                UserService.WatchAdsUserBonusman();
                UserService.UpdateBonusmanAction("Leave");

                UserService.UpdateAchievementAmount("WatchVideo", 1);

                HandleClose();

                // Each type opens the earn panel through a different Init overload: currency by
                // type and amount, Stone by event id and an int amount, buffs by the whole bonus.
                switch (UserBonusman.Bonus.BonusType)
                {
                    case "Coin":
                    case "Gem":
                    case "Orb":
                        ViewManager.EarnPanelView.Show();
                        ViewManager.EarnPanelView.Init(UserBonusman.Bonus.BonusType, UserBonusman.Amount, true);
                        break;

                    case "Stone":
                        ViewManager.EarnPanelView.Show();
                        ViewManager.EarnPanelView.Init(UserBonusman.Bonus.EventId, (int)UserBonusman.Amount, true);
                        break;

                    case "DamageBuff":
                    case "EarnCoinBuff":
                        ViewManager.EarnPanelView.Show();
                        ViewManager.EarnPanelView.Init(UserBonusman.Bonus, true);
                        break;
                }
            }
        }

        public void OnRejectButtonClick()
        {
            if (DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            SoundManager.PlayButtonGeneral();

            // The panel is not closed here; closing is left to OnActionTypeChanged.
            UserService.UpdateBonusmanAction("LeaveSadly");
        }

        public void Update()
        {
            // Turns 0.6 degrees per frame, so the speed follows the frame rate, for example 36
            // degrees a second at 60 fps.
            if(RotateBg.gameObject.activeSelf)
                RotateBg.transform.localEulerAngles = new Vector3(0f, 0f, RotateBg.transform.localEulerAngles.z - 0.6f);

            // The countdown uses scaled time and is paused while an ad plays. LeaveSadly is
            // reported only once, because after the time drops to zero or below this branch is
            // skipped.
            if (!WatchingAds && _remainTime > 0)
            {
                _remainTime -= Time.deltaTime;

                if (_remainTime <= 0)
                {
                    UserService.UpdateBonusmanAction("LeaveSadly");
                }
                else
                {
                    UpdateCountdownBar();
                }
            }
        }

        public void UpdateCountdownBar()
        {
            // For example, 5 s left out of 20 fills a quarter of the bar.
            CountdownBar.fillAmount = _remainTime / _totalTime;
        }
    }
}
