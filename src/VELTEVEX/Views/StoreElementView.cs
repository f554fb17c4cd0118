/*
 * Fills one store card from a StoreProduct: an icon with a glitter effect, an optional flag
 * ribbon, and a price shown either as IAP text or as a currency cost. Below that it shows either
 * an amount (currency products) or a description with a purchased state (the game-speed product).
 * Init sets the fixed visuals, then calls Resubscribe. StorePanelView calls Resubscribe again on
 * later openings, after its Close has cleared the subscriptions. OnBuyButtonClick sends a purchase
 * through the cheat grant, through the IAP service guarded by StorePanelView.IsPurchasing, or
 * through a direct currency spend.
 */
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Services;
using VELTEVEX.Business;
using Melsatra;

namespace VELTEVEX.Views
{
	public class StoreElementView : BaseElementView, IStoreElementView
	{
		public Image ProductIcon;
		public Image ProductFlag;
		public Text ProductFlagText;
		public GameObject CurrencyContainer;
		public Image CurrencyIcon;
		public Text CurrencyText;
		public Text StoreProductNameText;
		public GameObject DescriptionContainer;
		public Text StoreProductDescriptionText;

		public Button BuyButton;
		public Text BuyIAPText;
		public Image BuyCurrencyIcon;
		public Text BuyCurrencyText;
		public GameObject PurchasedBlock;
		public StoreProduct StoreProduct { get; set; }

		/// <summary>
		/// Amount cast to long, kept for ShortenNumberText.
		/// </summary>
		private long _totalAmount;

		public void Init(StoreProduct storeProduct)
		{
			UpdateScrollRect();

			StoreProduct = storeProduct;

			ProductIcon.sprite = ViewManager.IconAtlas.GetSprite(storeProduct.Icon);
			ProductIcon.SetNativeSize();

            // Looks for a glitter prefab named after the product id and falls back to the
            // Glitter101 prefab when none exists.
            GameObject glitter = Resources.Load("Views/UI/StoreProduct/Glitter" + StoreProduct.StoreProductId) as GameObject;
            if (glitter == null)
            {
                glitter = Resources.Load("Views/UI/StoreProduct/Glitter101") as GameObject;
            }
			// A new clone is made on each Init call. It is parented under the icon, anchored at
			// zero and given unit scale so it sits centered at its authored size.
			GameObject clone = GameObject.Instantiate(glitter);
			clone.GetComponent<RectTransform>().SetParent(ProductIcon.transform);
			clone.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			clone.transform.localScale = Vector3.one;

			// Only the two known flag values show the ribbon; any other value hides both the flag
			// and its text.
			switch (storeProduct.FlagType)
			{
				case "BestValue":
					{
						ProductFlag.gameObject.SetActive(true);
						ProductFlag.sprite = ViewManager.UIAtlas.GetSprite("shop_flag_green");
						ProductFlagText.text = UserService.GetUIText("BestValueText");
						break;
					}
				case "Popular":
					{
						ProductFlag.gameObject.SetActive(true);
						ProductFlag.sprite = ViewManager.UIAtlas.GetSprite("shop_flag_yellow");
						ProductFlagText.text = UserService.GetUIText("PopularText");
						break;
					}
				default:
					{
						ProductFlag.gameObject.SetActive(false);
						ProductFlagText.gameObject.SetActive(false);
						break;
					}
			}

			// "IAP" shows a localized price string. Any other purchase type is treated as a
			// currency name whose icon and cost are shown instead.
			if (storeProduct.PurchaseType == "IAP")
			{
				BuyCurrencyIcon.gameObject.SetActive(false);
				BuyCurrencyText.gameObject.SetActive(false);
				BuyIAPText.gameObject.SetActive(true);
				BuyIAPText.text = string.Format(UserService.GetUIText("USDText"), storeProduct.PurchaseCost);
			}
			else
			{
				BuyCurrencyIcon.gameObject.SetActive(true);
				BuyCurrencyText.gameObject.SetActive(true);
				BuyIAPText.gameObject.SetActive(false);
				BuyCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(VELTEVEX.Business.CurrencyIcon.GetIconName(storeProduct.PurchaseType));
				BuyCurrencyText.text = storeProduct.PurchaseCost.ToString();
			}

			Resubscribe();
		}
		public void Resubscribe()
		{
			// Drops earlier subscriptions so repeated calls don't stack handlers.
			ClearDisposables();
			// The four currency types show a name and an amount, GameSpeed shows a description,
			// and any other product type leaves these parts as they were.
			switch (StoreProduct.ProductType)
			{
				case "Coin":
				case "Gem":
				case "Orb":
				case "PowerStone":
					{
						StoreProductNameText.text = UserService.GetOtherText("StoreProductName", StoreProduct.StoreProductId);
						_totalAmount = (long)StoreProduct.Amount;
						CurrencyContainer.gameObject.SetActive(true);
						DescriptionContainer.gameObject.SetActive(false);
						CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(VELTEVEX.Business.CurrencyIcon.GetIconName(StoreProduct.ProductType));
						CurrencyText.text = Converters.ShortenNumberText(_totalAmount);
						CurrencyText.color = ViewManager.GetCurrencyColor(StoreProduct.ProductType);
						break;
					}
				case "GameSpeed":
					{
						CurrencyContainer.gameObject.SetActive(false);
						DescriptionContainer.gameObject.SetActive(true);
						StoreProductDescriptionText.text = UserService.GetOtherText("StoreProductDescription", StoreProduct.StoreProductId);
						// Subscribes to EnabledGameSpeed, then calls the handler once so the
						// button state matches the current value right away.
						AddDisposable(PropertyWeakSubscription.Subscribe<UserStats, bool>(UserService.UserStats, () => UserService.UserStats.EnabledGameSpeed, OnEnabledGameSpeedChanged));
						OnEnabledGameSpeedChanged();
						break;
					}
			}
		}
		public void OnEnabledGameSpeedChanged()
		{
			// Exactly one of the buy button and the purchased block is visible.
			BuyButton.gameObject.SetActive(!UserService.UserStats.EnabledGameSpeed);
			PurchasedBlock.gameObject.SetActive(UserService.UserStats.EnabledGameSpeed);
		}
		public void OnBuyButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			if (StoreProduct.PurchaseType == "IAP")
			{
				// CheatBuyIAP grants the product without the store; product types other than those
				// listed do nothing here.
				if (UserService.CheatBuyIAP)
				{
					switch (StoreProduct.ProductType)
					{
						case "GameSpeed":
							{
                                UserService.EnableGameSpeed();
                                ViewManager.AlertPanelView.Show();
                                ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), false, null);
								break;
							}
						case "Coin":
						case "Gem":
						case "Orb":
						case "PowerStone":
							{
                                ViewManager.EarnPanelView.Show();
                                ViewManager.EarnPanelView.Init(StoreProduct.ProductType, (long)StoreProduct.Amount);
								break;
							}
					}
				}
                else if (!ViewManager.StorePanelView.IsPurchasing)
                {
                    // The shared flag is set before Purchase, so clicks on any store element are
                    // ignored while it stays true.
                    ViewManager.StorePanelView.IsPurchasing = true;
                    SC.Resolve<IAPService>().Purchase(StoreProduct.Sku);
				}
			}
			else
			{
				// Checks the balance before spending, then shows the earn panel with the product
				// amount.
				if (UserService.CanSpendCurrency(StoreProduct.PurchaseType, (int)StoreProduct.PurchaseCost))
				{
					UserService.SpendCurrency(StoreProduct.PurchaseType, (int)StoreProduct.PurchaseCost);
					ViewManager.EarnPanelView.Show();
					ViewManager.EarnPanelView.Init(StoreProduct.ProductType, (long)StoreProduct.Amount);
				}
				else if (StoreProduct.PurchaseType == "Gem")
				{
					// Only a gem shortage opens the currency store, asking for the missing cost;
					// other currencies do nothing when short.
					ViewManager.CurrencyStorePanelView.Show();
					ViewManager.CurrencyStorePanelView.Init(StoreProduct.PurchaseType, (int)StoreProduct.PurchaseCost);
				}
			}
		}

		public override void RefreshLanguage()
		{
			// Re-reads the localized texts. Flag text is refreshed only for the two flag types,
			// and the base refresh runs last.
			StoreProductNameText.text = UserService.GetOtherText("StoreProductName", StoreProduct.StoreProductId);
			BuyIAPText.text = string.Format(UserService.GetUIText("USDText"), StoreProduct.PurchaseCost);
			switch (StoreProduct.FlagType)
			{
			case "BestValue":
				{
					ProductFlagText.text = UserService.GetUIText("BestValueText");
					break;
				}
			case "Popular":
				{
					ProductFlagText.text = UserService.GetUIText("PopularText");
					break;
				}
			}
			base.RefreshLanguage();
		}
	}
}
