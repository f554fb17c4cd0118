/*
 * Fills one store tile from a StoreProduct and handles its buy button. Init stores the product and
 * draws its icon with a glitter effect, a flag, the reward amount, and either a real-money price
 * or an in-game currency price; for Stone products it also writes the current server event id onto
 * the product. OnBuyButtonClick later reads that same product. IAP products go through IAPService,
 * or straight to EarnPanelView when UserService.CheatBuyIAP is set. Currency products are paid
 * through UserService, and EarnPanelView.Init then grants the reward.
 */
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
using Melsatra;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    public class CurrencyStoreElementView : BaseUIView
    {
        #region Fields

        public Image ProductIcon;
        public Image ProductFlag;
        public Text ProductFlagText;
        public Image CurrencyIcon;
        public Text CurrencyText;
        public Text StoreProductNameText;
        public Text BuyIAPText;
        public Image BuyCurrencyIcon;
        public Text BuyCurrencyText;
        public Image StoneIcon;

        #endregion

        #region Properties

        /// <summary>
        /// Set by Init and read by the buy and language handlers, so Init must run before either of
        /// them.
        /// </summary>
        public StoreProduct StoreProduct{ get; set; }

        #endregion
        #region Methods

        public void Init(StoreProduct storeProduct, bool showBestvalue)
        {
            StoreProduct = storeProduct;
            ProductIcon.sprite = ViewManager.IconAtlas.GetSprite(storeProduct.Icon);

            // Resizes the icon to the pixel size of the new sprite, so icons of different sizes
            // are not stretched to one frame.
            ProductIcon.SetNativeSize();

            // Loads a glitter prefab named after the product id, e.g. id 205 loads
            // "Views/UI/StoreProduct/Glitter205". Resources.Load returns null when no such prefab
            // exists, and the Glitter101 prefab is used instead.
            GameObject glitter = Resources.Load("Views/UI/StoreProduct/Glitter" + StoreProduct.StoreProductId) as GameObject;
            if (glitter == null)
            {
                glitter = Resources.Load("Views/UI/StoreProduct/Glitter101") as GameObject;
            }

            // SetParent keeps the world transform, so the anchored position and scale are reset to
            // centre the effect on the icon at its prefab size.
            GameObject glitterInstance = Object.Instantiate<GameObject>(glitter);
            glitterInstance.GetComponent<RectTransform>().SetParent(ProductIcon.transform);
            glitterInstance.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            glitterInstance.transform.localScale = Vector3.one;

            // Only BestValue and Popular show a flag; any other FlagType hides both the flag image
            // and its text.
            switch (storeProduct.FlagType)
            {
                case "BestValue":
                    ProductFlag.gameObject.SetActive(true);
                    ProductFlag.sprite = ViewManager.UIAtlas.GetSprite("shop_flag_green");
                    ProductFlagText.text = UserService.GetUIText("BestValueText");
                    break;
                case "Popular":
                    ProductFlag.gameObject.SetActive(true);
                    ProductFlag.sprite = ViewManager.UIAtlas.GetSprite("shop_flag_yellow");
                    ProductFlagText.text = UserService.GetUIText("PopularText");
                    break;
                default:
                    ProductFlag.gameObject.SetActive(false);
                    ProductFlagText.gameObject.SetActive(false);
                    break;
            }

            // Hidden first, so the stone icon appears only when the Stone case below turns it on.
            StoneIcon.gameObject.SetActive(false);

            // Product types not listed here leave the name, currency icon and amount fields
            // untouched.
            switch (StoreProduct.ProductType)
            {
                case "Coin":
                case "Gem":
                case "Orb":
                case "PowerStone":
                    StoreProductNameText.text = UserService.GetOtherText("StoreProductName", StoreProduct.StoreProductId);
                    CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(Business.CurrencyIcon.GetIconName(StoreProduct.ProductType));
                    CurrencyText.text = Converters.ShortenNumberText((long)StoreProduct.Amount);
                    CurrencyText.color = ViewManager.GetCurrencyColor(StoreProduct.ProductType);
                    break;

                case "Stone":
                    StoreProductNameText.text = UserService.GetOtherText("StoreProductName", StoreProduct.StoreProductId);
                    // Stone takes its icon from the ultra stone sprite of the current event tower.
                    // It also records the event id on the product, and OnBuyButtonClick uses that
                    // id to pick the event overload of EarnPanelView.Init.
                    UserTower userTower = UserService.GetUserTower(ServerEventService.TowerId);
                    CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(userTower.Tower.UltraStoneSpriteName);
                    CurrencyText.text = Converters.ShortenNumberText((long)StoreProduct.Amount);
                    CurrencyText.color = ViewManager.GetCurrencyColor(StoreProduct.ProductType);
                    storeProduct.EventId = ServerEventService.EventId;
                    StoneIcon.gameObject.SetActive(true);
                    StoneIcon.sprite = CurrencyIcon.sprite;
                    // Products 1001 and 1002 place the stone icon at x 38 and all others at x 23;
                    // the y position is kept.
                    if (StoreProduct.StoreProductId == 1001 || StoreProduct.StoreProductId == 1002)
                    {
                        StoneIcon.rectTransform.anchoredPosition = new Vector2(38f, StoneIcon.rectTransform.anchoredPosition.y);
                    }
                    else
                    {
                        StoneIcon.rectTransform.anchoredPosition = new Vector2(23f, StoneIcon.rectTransform.anchoredPosition.y);
                    }
                    break;
            }

            // IAP shows only the formatted price text. Any other PurchaseType is treated as a
            // currency name and shows that currency's icon and the raw cost.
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
                BuyCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(Business.CurrencyIcon.GetIconName(storeProduct.PurchaseType));
                BuyCurrencyText.text = storeProduct.PurchaseCost.ToString();
            }
        }

        public void OnBuyButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            if (StoreProduct.PurchaseType == "IAP")
            {
                // With this flag set, no purchase call is made: the store panel closes and
                // EarnPanelView shows and grants the reward directly.
                if (UserService.CheatBuyIAP)
                {
                    //模擬測試增加
                    ViewManager.CurrencyStorePanelView.Close();
                    ViewManager.EarnPanelView.Show();
                    // A positive EventId, written by Init for Stone products, routes the amount to
                    // the event overload as an int; otherwise the product type and amount are
                    // granted as currency.
                    if (StoreProduct.EventId > 0)
                    {
                        ViewManager.EarnPanelView.Init(StoreProduct.EventId, (int)StoreProduct.Amount);
                    }
                    else
                    {
                        ViewManager.EarnPanelView.Init(StoreProduct.ProductType, (long)StoreProduct.Amount);
                    }
                }
                else
                {
                    // IsPurchasing is set before Purchase, so further taps do nothing while it
                    // stays true.
                    if (!ViewManager.StorePanelView.IsPurchasing)
                    {
                        ViewManager.StorePanelView.IsPurchasing = true;
                        SC.Resolve<IAPService>().Purchase(StoreProduct.Sku);
                    }
                }
            }
            else
            {
                // The cost is cast to int for both the check and the spend. If the user cannot
                // afford it, the tap does nothing; otherwise EarnPanelView.Init credits the
                // reward.
                if (UserService.CanSpendCurrency(StoreProduct.PurchaseType, (int)StoreProduct.PurchaseCost))
                {
                    UserService.SpendCurrency(StoreProduct.PurchaseType, (int)StoreProduct.PurchaseCost);
                    ViewManager.EarnPanelView.Show();
                    ViewManager.EarnPanelView.Init(StoreProduct.ProductType, (long)StoreProduct.Amount);
                }
            }
        }

        /// <summary>
        /// The price string is the only language-dependent text this tile sets itself, so it is
        /// rebuilt before the base refresh, even on currency tiles where BuyIAPText is hidden.
        /// </summary>
        public override void RefreshLanguage()
        {
            BuyIAPText.text = string.Format(UserService.GetUIText("USDText"), StoreProduct.PurchaseCost);
            base.RefreshLanguage();
        }
        #endregion
    }
}
