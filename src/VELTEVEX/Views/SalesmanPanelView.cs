/*
 * Shows a salesman offer paid in coins: the reward (gems, orbs or an event tower's stones), its
 * description and dialog, the coin price, and a 30 s countdown bar. Init fills everything from
 * UserService.UserSalesman and subscribes to ActionType. Update spins the background and counts
 * down, setting LeaveSadly when time runs out. A move to Leave or LeaveSadly, whether from buying,
 * rejecting or the timeout, reaches HandleClose through the subscription and closes the panel. A
 * purchase spends coins and opens EarnPanelView with the reward.
 */
using DG.Tweening;
using VELTEVEX.Business;
using Melsatra;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class SalesmanPanelView : BasePanelView
    {
        public UserSalesman UserSalesman { get; set; }
        public Image CountdownBar;
        public GameObject CurrencyContainer;
        public Image CurrencyIcon;
        public Text CurrencyAmountText;
        public GameObject BuffContainer;
        public Image BuffIcon;
        public Text BuffAmountText;
        public Text DescriptionText;
        public DialogAnimator DialogAnimator;
        public Text DialogText;
        public Image BuyCurrencyBackground;
        public Image BuyCurrencyIcon;
        public Text BuyCurrencyText;
        public Image RotateBg;

        /// <summary>
        /// Counts down from _totalTime; the bar's fill is their ratio.
        /// </summary>
        private float _remainTime;
        private float _totalTime;

        public void Init()
        {
            UserSalesman = UserService.UserSalesman;

            // Offer types other than the three listed leave both containers as they were.
            switch (UserSalesman.SalesmanOffer.OfferType)
            {
                case SalesmanOfferType.Gem:
                case SalesmanOfferType.Orb:
                    CurrencyContainer.SetActive(true);
                    BuffContainer.SetActive(false);
                    // The icon sprite name is built from the lower-cased offer type.
                    CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_" + UserSalesman.SalesmanOffer.OfferType.ToLower());
                    CurrencyAmountText.text = "x" + Converters.ShortenNumberText(UserSalesman.ReceiveAmount);
                    break;
                case SalesmanOfferType.Stone:
                    CurrencyContainer.SetActive(true);
                    BuffContainer.SetActive(false);
                    var userEvent = UserService.GetUserEvent(UserSalesman.SalesmanOffer.EventId);
                    var userEventTower = UserService.GetUserTower(userEvent.Event.TowerId);
                    // If the event's tower isn't found, the currency icon and amount are left
                    // unchanged.
                    if (userEventTower != null)
                    {
                        CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(userEventTower.Tower.UltraStoneSpriteName);
                        CurrencyAmountText.text = "x" + Converters.ShortenNumberText(UserSalesman.ReceiveAmount);
                    }
                    break;
            }

            DescriptionText.text = UserService.GetOtherText("SalesmanOfferDescription", UserSalesman.SalesmanOffer.SalesmanOfferId);
            DialogText.text = UserService.GetOtherText("SalesmanOfferDialog", UserSalesman.SalesmanOffer.SalesmanOfferId);

            // The price is always in coins, and the button colour is set only here, so it doesn't
            // follow later coin changes while the panel is open.
            var canPay = UserService.CanSpendCurrency(CurrencyType.Coin, UserSalesman.CostAmount);
            BuyCurrencyBackground.sprite = canPay ? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_grey");
            BuyCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_coin");
            BuyCurrencyIcon.SetNativeSize();
            BuyCurrencyText.text = Converters.ShortenNumberText(UserSalesman.CostAmount);
            BuyCurrencyText.GetComponent<Outline>().effectColor = canPay ? GameColor.BlueOutline : GameColor.GreyOutline;

            // The timer is restarted at 30 s on every Init; for example, after 12 s the bar fill
            // is 18 / 30 = 0.6.
            _remainTime = _totalTime = 30f;
            UpdateCountdownBar();

            // Subscribing lets buy, reject and timeout all close the panel through one path.
            AddDisposable(UserSalesman.SubscribeProperty(() =>
        UserSalesman.ActionType, OnActionTypeChanged));
            RefreshLanguage();
        }

        public void OnActionTypeChanged()
        {
            if (UserSalesman.ActionType == SalesmanActionType.Leave || UserSalesman.ActionType == SalesmanActionType.LeaveSadly)
            {
                HandleClose();
            }
        }

        public void HandleClose()
        {
            // Plays the close sound here, so every path that closes the panel produces it; the
            // rest mirrors the bundle panel's close sequence.
            if (DialogAnimator.CurrentAnimation == "Explain")
            {
                SoundManager.PlayButtonClose();
                ClearDisposables();
                DialogAnimator.StopAnimation();
                DialogAnimator.PlayAnimation("ExplainEnd");
                DialogAnimator.AppendAnimation("None", true);
                DialogAnimator.transform.DOScale(1f, 0.15f).SetUpdate(true).OnComplete(Close);
            }
        }

        public void OnBuyButtonClick()
        {
            if (DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            // If the player can't pay, the click does nothing.
            if (UserService.CanSpendCurrency(CurrencyType.Coin, UserSalesman.CostAmount))
            {
                UserService.SpendCurrency(CurrencyType.Coin, UserSalesman.CostAmount);
                // Setting Leave also reaches HandleClose through the ActionType subscription.
                UserService.UpdateSalesmanAction(SalesmanActionType.Leave);
                SoundManager.PlayButtonGeneral();
                HandleClose();

                // The reward is taken from UserSalesman after closing has started.
                switch (UserSalesman.SalesmanOffer.OfferType)
                {
                    case SalesmanOfferType.Gem:
                    case SalesmanOfferType.Orb:
                        ViewManager.EarnPanelView.Show();
                        ViewManager.EarnPanelView.Init(UserSalesman.SalesmanOffer.OfferType, UserSalesman.ReceiveAmount);
                        break;
                    case SalesmanOfferType.Stone:
                        ViewManager.EarnPanelView.Show();
                        // A Stone reward passes the event id and the amount cast to int.
                        ViewManager.EarnPanelView.Init(UserSalesman.SalesmanOffer.EventId, (int)UserSalesman.ReceiveAmount);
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
            UserService.UpdateSalesmanAction(SalesmanActionType.LeaveSadly);
        }

        public void Update()
        {
            if (RotateBg.gameObject.activeSelf)
            {
                // The background turns 0.6 degrees per frame, so its speed depends on frame rate,
                // for example 36 degrees per second at 60 fps.
                RotateBg.transform.localEulerAngles = new Vector3(0, 0, RotateBg.transform.localEulerAngles.z - 0.6f);
            }
            // Time.deltaTime is scaled time, so the countdown stops while timeScale is 0. Once the
            // timer reaches zero this block no longer runs, so LeaveSadly is set only once.
            if (_remainTime > 0)
            {
                _remainTime -= Time.deltaTime;

                if (_remainTime <= 0)
                {
                    // The bar isn't redrawn at zero; the panel closes through the ActionType
                    // subscription.
                    UserService.UpdateSalesmanAction(SalesmanActionType.LeaveSadly);
                }
                else
                {
                    UpdateCountdownBar();
                }
            }
        }

        public void UpdateCountdownBar()
        {
            // Both values are 0 before Init, but Update skips this call then because _remainTime
            // isn't positive.
            CountdownBar.fillAmount = _remainTime / _totalTime;
        }
    }
}
