/*
 * Shows a panel for a missing currency that offers at most two store products of that currency:
 * the first one that covers the shortfall and the largest other one. Init builds the tiles through
 * CreateElementView and keeps them in List. RefreshLanguage and Close walk that list, and Close
 * destroys the tiles and empties it, so each Init call is expected after a Close rather than two
 * in a row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Melsatra;
using System.Linq;
using VELTEVEX.Business;
using System.Timers;

namespace VELTEVEX.Views
{
    public class CurrencyStorePanelView : BasePanelView
    {
        #region Fields

        public Text TitleText;
        public LayoutGroup StoreElementGrid;
        public GameObject StoreElementPrefab;
        public Text DialogText;

        #endregion

        #region Properties

        public List<CurrencyStoreElementView> List = new List<CurrencyStoreElementView>();
        #endregion

        #region Methods

        public void Init(string currencyType, long currencyCost)
        {
            // The currency type builds the text key, e.g. Gem looks up GemsText.
            TitleText.text = string.Format(UserService.GetUIText("NotEnoughText"), UserService.GetUIText(currencyType + "sText"));

            // Only Gem, PowerStone and Stone read a balance. Other types, and Stone without a user
            // tower, keep 0, so the product then has to cover the whole cost by itself.
            long userCurrency = 0;
            switch (currencyType)
            {
                case "Gem":
                    userCurrency = UserService.UserData.UserGem;
                    break;

                case "PowerStone":
                    userCurrency = UserService.UserData.UserPowerStone;
                    break;

                case "Stone":
                    var userTower = UserService.GetUserTower(ServerEventService.TowerId);
                    if (userTower != null)
                    {
                        userCurrency = userTower.UltraCurrency;
                    }
                    break;
            }

            // Takes the first enabled product in list order whose amount plus the balance reaches
            // the cost. Example: balance 30, cost 100, amounts 50, 80, 500 in that order; 50 gives
            // 80 and is skipped, while 80 gives 110 and is picked. The next line then picks 500 as
            // the largest.
            StoreProduct firstProduct = UserService.StoreProductList.Where(x => x.ProductType == currencyType && x.Amount + userCurrency >= currencyCost && x.Disable == false).FirstOrDefault();

            StoreProduct lastProduct = UserService.StoreProductList.Where(x => x.ProductType == currencyType && x.Disable == false).OrderByDescending(x => x.Amount).FirstOrDefault();

            if (firstProduct != null)
            {
                List.Add(CreateElementView(firstProduct, true));
            }

            // When the first sufficient product is also the largest, the largest enabled product
            // with another id is shown instead, if one exists.
            if (lastProduct != null)
            {
                if (firstProduct != lastProduct)
                {
                    List.Add(CreateElementView(lastProduct, false));
                }
                else
                {
                    lastProduct = UserService.StoreProductList.Where(x => x.ProductType == currencyType && x.StoreProductId != firstProduct.StoreProductId && x.Disable == false).OrderByDescending(x => x.Amount).FirstOrDefault();
                    if (lastProduct != null)
                        List.Add(CreateElementView(lastProduct, false));
                }
            }

            RefreshLanguage();
        }

        /// <summary>
        /// SetParent keeps the world transform, so the local scale is reset to one to keep the
        /// prefab's size inside the grid.
        /// </summary>
        public CurrencyStoreElementView CreateElementView(StoreProduct storeProduct, bool showBestValue)
        {
            GameObject go = Instantiate(StoreElementPrefab);
            go.transform.SetParent(StoreElementGrid.transform);
            go.transform.localScale = Vector3.one;
            CurrencyStoreElementView element = go.GetComponent<CurrencyStoreElementView>();
            element.Init(storeProduct, showBestValue);
            return element;
        }

        public override void Close()
        {
            // Each tile's ClearDisposables runs before its object is destroyed.
            foreach (CurrencyStoreElementView element in List)
            {
                element.ClearDisposables();
                Destroy(element.gameObject);
            }

            List.Clear();
            base.Close();
        }

        public override void RefreshLanguage()
        {
            foreach (CurrencyStoreElementView element in List)
            {
                element.RefreshLanguage();
            }
            base.RefreshLanguage();
        }

        #endregion
    }
}
