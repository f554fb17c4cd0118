/*
 * Shows the salesman's bundle offer, a store product taken from UserService, with its name, price,
 * and coin and gem contents, while tweens spin the background images. Init kills any old tweens
 * before creating new ones, loads the product and subscribes to the salesman's ActionType. Buy and
 * reject act only while DialogAnimator is on "Explain". When ActionType becomes Leave or
 * LeaveSadly, HandleClose plays the end animation and closes the panel. Close stops the tweens and
 * enables the seller bundle to show again.
 */
using DG.Tweening;
using VELTEVEX.Business;
using Melsatra;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class SalesmanBundlePanelView : BasePanelView
    {
        public UserSalesman UserSalesman { get; set; }
        public DialogAnimator DialogAnimator;
        public Text DialogText;
        public Text CoinAmountText;
        public Text GemAmountText;
        public Text BundleNameText;
        public Text BuyAmountText;
        public Image[] RotateBgs;

        private List<Tween> _rotateTweenList;
        /// <summary>
        /// Created on first use, so StopAnimation can run before any tween exists.
        /// </summary>
        private List<Tween> RotateTweenList
        {
            get
            {
                if (_rotateTweenList == null)
                {
                    _rotateTweenList = new List<Tween>();
                }

                return _rotateTweenList;
            }
        }

        private StoreProduct _sp;

        public void Init()
        {
            StopAnimation();

            UserSalesman = UserService.UserSalesman;
            _sp = UserService.GetSellerStoreProduct();

            foreach (var rotateBg in RotateBgs)
            {
                rotateBg.rectTransform.rotation = Quaternion.identity;
                // Each image turns 90 degrees about z every 2 s at a linear rate; infinite
                // Incremental loops keep adding 90 degrees for a continuous spin, and
                // SetUpdate(true) uses unscaled time so the spin continues while the game is
                // paused.
                RotateTweenList.Add(rotateBg.rectTransform.DORotate(new Vector3(0, 0, 90), 2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true));
            }

            AddDisposable(UserSalesman.SubscribeProperty(() => UserSalesman.ActionType, OnActionTypeChanged));

            RefreshLanguage();
        }

        private void StopAnimation()
        {
            for (int i = 0; i < RotateTweenList.Count; i++)
            {
                // Kill(false) stops each tween where it is without jumping to its end.
                RotateTweenList[i].Kill(false);
            }

            RotateTweenList.Clear();
        }

        public override void RefreshLanguage()
        {

            base.RefreshLanguage();

            // With no product, the texts keep whatever they showed before.
            if (_sp != null)
            {
                BundleNameText.text = UserService.GetOtherText("StoreProductName", _sp.StoreProductId);
                // The price is inserted into the localized USD format string.
                BuyAmountText.text = string.Format(UserService.GetUIText("USDText"), _sp.PurchaseCost);

                var storeProductBundle = UserService.GetStoreProductBundle(_sp.StoreProductId);
                if (storeProductBundle != null)
                {
                    CoinAmountText.text = $"{storeProductBundle.CoinAmount} {UserService.GetUIText("CoinsText")}";
                    GemAmountText.text = $"{storeProductBundle.GemAmount} {UserService.GetUIText("GemsText")}";
                }

                DialogText.text = UserService.GetOtherText("StoreProductDescription", _sp.StoreProductId);
            }
        }

        public void OnBuyButtonClick()
        {
            // Clicks are ignored unless the dialog is in its "Explain" state, for example while it
            // is still appearing or already leaving.
            if (DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            if (UserService.CheatBuyIAP)
            {
                UserService.EarnUserStoreProductSellerBundle(_sp);
                ViewManager.AlertPanelView.Show();
                // The alert's callback sets the salesman to Leave, and the ActionType subscription
                // then closes this panel through HandleClose.
                ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), true, () =>
                {
                    SoundManager.PlayButtonGeneral();
                    UserService.UpdateSalesmanAction(SalesmanActionType.Leave);
                });
            }
            else
            {
                // The flag on StorePanelView is set before Purchase is called, so a second click
                // while it is set starts no new purchase.
                if (!ViewManager.StorePanelView.IsPurchasing)
                {
                    ViewManager.StorePanelView.IsPurchasing = true;
                    SC.Resolve<Services.IAPService>().Purchase(_sp.Sku);
                }
            }
        }

        public void OnRejectButtonClick()
        {
            if (DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            // A rejection is logged for this product before the salesman leaves sadly.
            UserService.LogBundle(_sp.StoreProductId);
            SoundManager.PlayButtonGeneral();
            UserService.UpdateSalesmanAction(SalesmanActionType.LeaveSadly);
        }

        public override void Close()
        {
            StopAnimation();
            base.Close();
            // Runs after the base Close, once the panel is gone.
            UserService.EnableSellerBundleShow();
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
            // Acts only from "Explain", so a second close request is ignored once the end
            // animation has started. Disposables are cleared first, so later ActionType changes no
            // longer reach this panel, and Close runs when the 0.15 s unscaled scale tween
            // completes.
            if (DialogAnimator.CurrentAnimation == "Explain")
            {
                ClearDisposables();
                DialogAnimator.StopAnimation();
                DialogAnimator.PlayAnimation("ExplainEnd");
                DialogAnimator.AppendAnimation("None", true);
                DialogAnimator.transform.DOScale(1f, 0.15f).SetUpdate(true).OnComplete(Close);
            }
        }
    }
}
