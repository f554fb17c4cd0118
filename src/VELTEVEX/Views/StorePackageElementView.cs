/*
 * Fills a store card for a package bundle: its name, IAP price, and a row each for gems, coins and
 * orbs, shown only when the amount is positive. It implements IStoreElementView for
 * StorePanelView. Resubscribe only clears, since the card has nothing to subscribe to. Buying
 * handles IAP products only, with the same cheat path and IsPurchasing guard as StoreElementView.
 */
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Services;
using VELTEVEX.Views;
using VELTEVEX.Business;
using Melsatra;

namespace VELTEVEX.Views
{
	public class StorePackageElementView : BaseElementView, IStoreElementView
	{
		public Text StoreProductNameText;
		public Button BuyButton;
		public Text BuyIAPText;
		public Image BuyCurrencyIcon;
		public Text BuyCurrencyText;
		public Text GemText;
		public Text CoinText;
		public Text OrbText;
		public GameObject GemContainer;
		public GameObject CoinContainer;
		public GameObject OrbContainer;

		public StoreProduct StoreProduct {	get; set; }

		public void Init(StoreProduct storeProduct)
		{
			UpdateScrollRect();

			StoreProduct = storeProduct;
			// If no bundle is found, the three rows keep whatever state the prefab or an earlier
			// Init left.
			StoreProductBundle storeProductBundle = UserService.GetStoreProductBundle(storeProduct.StoreProductId);
			if (storeProductBundle != null)
			{
				// Each row's visibility decides whether its text is set; for example, GemAmount 0
				// hides the gem row and leaves GemText untouched.
				GemContainer.SetActive(storeProductBundle.GemAmount > 0);
				if (GemContainer.activeSelf)
				{
					GemText.text = storeProductBundle.GemAmount.ToString();
				}

				CoinContainer.SetActive(storeProductBundle.CoinAmount > 0);
				if (CoinContainer.activeSelf)
				{
					CoinText.text = storeProductBundle.CoinAmount.ToString();
				}

				OrbContainer.SetActive(storeProductBundle.OrbAmount > 0);
				if (OrbContainer.activeSelf)
				{
					OrbText.text = storeProductBundle.OrbAmount.ToString();
				}
			}

			Resubscribe();
			// Sets the name and price text, which Init doesn't write directly.
			RefreshLanguage();
		}
		public override void RefreshLanguage()
		{
			base.RefreshLanguage();
			StoreProductNameText.text = UserService.GetOtherText("StoreProductName", StoreProduct.StoreProductId);
			BuyIAPText.text = string.Format(UserService.GetUIText("USDText"), StoreProduct.PurchaseCost);
		}
		public void Resubscribe()
		{
			ClearDisposables();
		}
		public void OnBuyButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			// Non-IAP purchase types do nothing on this card.
			if (StoreProduct.PurchaseType == "IAP")
			{
				if (UserService.CheatBuyIAP)
				{
					UserService.EarnStoreProductPackageBundle(StoreProduct);
                    ViewManager.AlertPanelView.Show();
                    ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), false, null);
				}
                else if (!ViewManager.StorePanelView.IsPurchasing)
                {
                    // The shared flag blocks further purchase requests from any store card while
                    // it is true.
                    ViewManager.StorePanelView.IsPurchasing = true;
                    SC.Resolve<IAPService>().Purchase(StoreProduct.Sku);
				}
			}
		}
	}
}
