/*
 * Shows a timed offer for a UserStoreProductBundle: name, coin and gem amounts, a tower preview
 * with name and rarity, list value, discount and IAP price. Init fills the fixed parts and
 * subscribes to RemainTime, so the countdown text updates and the panel closes when it reaches
 * zero. OnBuyButtonClick either grants the bundle through the cheat path or starts an IAP purchase
 * guarded by StorePanelView.IsPurchasing.
 */
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Services;
using VELTEVEX.Business;
using Melsatra;

namespace VELTEVEX.Views
{
	public class StoreProductBundlePanelView : BasePausePanelView
	{
		public Text BundleNameText;
		public Text RemainTimeText;
		public Image StoreProductSprite;
		public Text TowerNameText;
		public Text TowerRarityText;
		public TowerAnimator TowerAnimator;
		public Text BundleValueText;
		public Text BundleDiscountText;
		public Text GemText;
		public Text CoinText;
		public Text BuyButtonText;

		public UserStoreProductBundle UserStoreProductBundle { get; set; }

		public void Init(UserStoreProductBundle userStoreProductBundle)
		{
			UserStoreProductBundle = userStoreProductBundle;

			BundleNameText.text = UserService.GetOtherText("StoreProductName", UserStoreProductBundle.StoreProductId);

			StoreProductBundle storeProductBundle = UserService.GetStoreProductBundle(UserStoreProductBundle.StoreProductId);
			// Amounts are shortened and followed by a localized unit word.
			CoinText.text = Converters.ShortenNumberText(storeProductBundle.CoinAmount) + " " + UserService.GetUIText("CoinsText");
			GemText.text = Converters.ShortenNumberText(storeProductBundle.GemAmount) + " " + UserService.GetUIText("GemsText");
			TowerNameText.text = UserService.GetTowerText("Name", storeProductBundle.TowerId);
			// The UI text key is the tower's rarity value with "Text" appended.
			TowerRarityText.text = UserService.GetUIText(UserService.GetTower(storeProductBundle.TowerId).Rarity + "Text");
			TowerAnimator.Init(storeProductBundle.TowerId, "IdleUI", false);
			// The offer art is looked up by the bundle's product id.
			StoreProductSprite.sprite = ViewManager.UIAtlas.GetSprite("starter_pack_" + storeProductBundle.StoreProductId);
			StoreProductSprite.SetNativeSize();

			BundleValueText.text = string.Format(UserService.GetUIText("USDText"), UserStoreProductBundle.StoreProduct.BundleValue);
			BundleDiscountText.text = string.Format(UserService.GetUIText("StoreProductBundlePanelText2"), UserStoreProductBundle.StoreProduct.BundleDiscount);
			BuyButtonText.text = string.Format(UserService.GetUIText("USDText"), UserStoreProductBundle.StoreProduct.PurchaseCost);

			// Subscribes to RemainTime, then calls the handler once so the timer text is filled
			// before the first change.
			AddDisposable(PropertyWeakSubscription.Subscribe<UserStoreProductBundle, int>(UserStoreProductBundle, () => UserStoreProductBundle.RemainTime, OnRemainTimeChanged));
			OnRemainTimeChanged();
			RefreshLanguage();
		}
		public void OnRemainTimeChanged()
		{
			RemainTimeText.text = string.Format(UserService.GetUIText("StoreProductBundlePanelText1"), Converters.UnitTimerText(UserStoreProductBundle.RemainTime, true, 2));
			// Only exactly 0 closes the panel.
			if (UserStoreProductBundle.RemainTime == 0)
			{
				Close();
			}
		}
		public void OnBuyButtonClick()
		{
			SoundManager.PlayButtonGeneral();
            if (UserService.CheatBuyIAP)
            {
                UserService.EarnUserStoreProductBundle(UserStoreProductBundle.StoreProduct);
                ViewManager.AlertPanelView.Show();
                // The alert's callback opens tower editing if a tower can be assigned.
                ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), true, () =>
                {
                    if (UserService.CanAssignUserTower())
                    {
                        ViewManager.MainMenuView.OnOpenEditButtonClick();
                    }
                });
            }
            else if (!ViewManager.StorePanelView.IsPurchasing)
            {
                // The store panel's flag is shared, so this blocks a second purchase request from
                // any store view.
                ViewManager.StorePanelView.IsPurchasing = true;
                SC.Resolve<IAPService>().Purchase(UserStoreProductBundle.StoreProduct.Sku);
            }
		}
	}
}
