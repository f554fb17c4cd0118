/*
 * Checks the store's purchase paths by building store rows and the bundle panel by hand and
 * clicking their buy buttons. The static IAPManager.StorePays switch decides whether a store
 * purchase is paid, and each test sets it back to unpaid in a finally block. Currency, flags and
 * alerts are read from the shared UserData and views after each click. Where persistence matters,
 * a second GameSession on the same folder reloads the save and checks it.
 */
using System.Linq;
using Assets.External.InAppPurchase;
using UnityEngine;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Services;
using VELTEVEX.Views;
using Xunit;

public class StoreTests
{
    // A store row as StorePanelView makes it from the scene's prefab.
    private static StoreElementView Row(IUserService userService, string productType)
    {
        StoreElementView row = new GameObject(productType).AddComponent<StoreElementView>();
        // First throws if no product has this type, so every type the tests pass (Gem, GameSpeed,
        // Coin) must be in the user's store product list.
        row.StoreProduct = userService.StoreProductList.First(x => x.ProductType == productType);
        return row;
    }

    [Fact]
    public void StoreRefusesUnpaidPurchasesAndGrantsPaidOnes()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            ViewManager viewManager = game.Root.ViewManager;
            // HUDView.Init hooks the store's answers; the stand-in scene stops the start before it.
            viewManager.HUDView.InitIAP();
            UserData userData = userService.UserData;
            long gems = userData.UserGem;

            // StorePays is still false here, so this click is an unpaid purchase: gems stay the
            // same, the fail text is shown and the panel is no longer purchasing.
            Row(userService, "Gem").OnBuyButtonClick();
            Assert.Equal(gems, userData.UserGem);
            Assert.Equal(userService.GetUIText("PurchaseFailText"), viewManager.AlertPanelView.AlertText.text);
            Assert.False(viewManager.StorePanelView.IsPurchasing);

            // StorePays is static and shared by every session, so the finally block below resets
            // it even when a click throws.
            IAPManager.StorePays = true;
            try
            {
                Row(userService, "Gem").OnBuyButtonClick();
                Row(userService, "GameSpeed").OnBuyButtonClick();
            }
            finally
            {
                IAPManager.StorePays = false;
            }
            // Worked example: the paid Gem product adds 100 gems to the starting count, and the
            // paid GameSpeed product turns on EnabledGameSpeed.
            Assert.Equal(gems + 100, userData.UserGem);
            Assert.True(userService.UserStats.EnabledGameSpeed);
            Assert.False(viewManager.StorePanelView.IsPurchasing);

            // A pack sold for gems: spent and granted without the store.
            long coins = userData.UserCoin;
            // The Coin pack is paid in gems, so no StorePays is needed: after the +100 it leaves
            // gems + 90, which means it cost 10 gems, and it adds 1000 coins.
            Row(userService, "Coin").OnBuyButtonClick();
            Assert.Equal(gems + 90, userData.UserGem);
            Assert.Equal(coins + 1000, userData.UserCoin);
            game.Quit();

            // Quit saved the game, and this second session reloads the same folder, so the speed
            // flag must have been written to disk.
            using (var again = new GameSession(game.Folder))
            {
                Assert.True(again.UserService.UserStats.EnabledGameSpeed);
            }
        }
    }

    [Fact]
    public void StarterBundlesComeInOrderCountDownAndRewardOnce()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            ViewManager viewManager = game.Root.ViewManager;
            viewManager.HUDView.InitIAP();
            UserData userData = userService.UserData;

            // HUDView.AssignStarterBundle: the first launch logs bundles, so the new chain applies.
            Assert.True(Common.CanLogIapBundle());
            // Bundle 301 is the first of the starter chain and is the only one offered before the
            // seller bundle has been shown.
            UserStoreProductBundle starter = userService.GetAvailableUserStoreProductBundle();
            Assert.Equal(301, starter.StoreProductId);
            int duration = starter.StoreProduct.BundleDuration;
            game.Run(4f);
            // The 2 to 5 second range allows for frame timing around the 4 seconds of play time.
            Assert.InRange(starter.RemainTime, duration - 5, duration - 2);

            StoreProductBundlePanelView panel = viewManager.StoreProductBundlePanelView;
            // What the panel's Init would hold; its Init needs the scene's tower animation.
            panel.UserStoreProductBundle = starter;
            long coins = userData.UserCoin;
            long gems = userData.UserGem;
            // Without StorePays the purchase fails, so the bundle stays unbought and no coins are
            // granted.
            panel.OnBuyButtonClick();
            Assert.False(starter.Purchased);
            Assert.Equal(coins, userData.UserCoin);

            IAPManager.StorePays = true;
            try
            {
                panel.OnBuyButtonClick();
            }
            finally
            {
                IAPManager.StorePays = false;
            }
            // The expected rewards come from the bundle's own contents (coins, gems, one tower),
            // so the test holds whatever amounts the data gives.
            StoreProductBundle contents = userService.GetStoreProductBundle(301);
            Assert.True(starter.Purchased);
            Assert.Equal(0, starter.RemainTime);
            Assert.Equal(coins + contents.CoinAmount, userData.UserCoin);
            Assert.Equal(gems + contents.GemAmount, userData.UserGem);
            Assert.True(userService.GetUserTower(contents.TowerId).IsOwned);

            // Bought once, the bundle is granted again without the store, but rewards nothing.
            panel.OnBuyButtonClick();
            // A repeat purchase still reports success, but the unchanged coin count below shows
            // that no second reward was granted.
            Assert.Equal(userService.GetUIText("BundlePurchaseSuccessText"), viewManager.AlertPanelView.AlertText.text);
            Assert.Equal(coins + contents.CoinAmount, userData.UserCoin);

            // The next bundle waits for the seller bundle to have been shown.
            Assert.Null(userService.GetAvailableUserStoreProductBundle());
            // Once the seller bundle counts as shown, the chain moves on to bundle 302.
            userService.EnableSellerBundleShow();
            Assert.Equal(302, userService.GetAvailableUserStoreProductBundle().StoreProductId);
        }
    }
}
