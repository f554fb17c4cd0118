/*
 * Drives the salesman and bonusman NPCs through a GameSession's user service. Completing waves
 * brings each NPC on its wave, and the Update…Action calls step its state (Come, Leave,
 * LeaveSadly, Cooldown). Views such as EarnPanelView and BonusmanPanelView are then called
 * directly to pay the reward as the game's UI would. The last test runs two transition overlays
 * over each other in game time and checks both callbacks fire once.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using VELTEVEX.Services;
using VELTEVEX.Views;
using Xunit;

/// <summary>
/// J13 salesman NPC; J14 bonusman NPC (rewarded video).
/// </summary>
public class NpcTests
{
    private static void FinishTutorial(IUserService us)
    {
        // ToList copies the keys first, so the loop does not enumerate the dictionary while
        // CheckFinishTutorial runs on it.
        foreach (string name in us.UserTutorialDict.Keys.ToList())
        {
            us.CheckFinishTutorial(name);
        }
    }

    [Fact]
    public void TheSalesmanComesOnHisWaveAndSellsHisOfferForCoins()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            // Earning the difference leaves exactly 1234 coins whatever the starting balance; a
            // start of 500 earns 734.
            us.EarnCoin(1234 - us.UserData.UserCoin);
            // Waves 1 to 4 complete with the salesman still cooling down; the fifth completion
            // brings him and puts the game into ActionWaitForNpc.
            for (int wave = 1; wave < 5; wave++)
            {
                us.CompleteWave();
                Assert.Equal(UserSalesman.Cooldown, us.UserSalesman.ActionType);
            }
            us.CompleteWave();
            Assert.Equal(UserData.ActionWaitForNpc, us.UserData.ActionType);
            Assert.Equal(UserSalesman.Come, us.UserSalesman.ActionType);
            SalesmanOffer offer = us.UserSalesman.SalesmanOffer;
            // The cost comes from the 1234 coins held: 1200 for a gem offer, receiving 12,
            // otherwise 1230, receiving 123.
            Assert.Equal(offer.OfferType == "Gem" ? 1200 : 1230, us.UserSalesman.CostAmount);
            Assert.Equal(offer.OfferType == "Gem" ? 12 : 123, us.UserSalesman.ReceiveAmount);

            long gem = us.UserData.UserGem;
            long orb = us.UserData.UserOrb;
            // Leave followed by EarnPanelView.Init is how the sale pays out. Only the offered
            // currency grows, and the game goes back to WaveActive.
            us.UpdateSalesmanAction(UserSalesman.Leave);
            game.Root.ViewManager.EarnPanelView.Init(offer.OfferType, us.UserSalesman.ReceiveAmount);
            Assert.Equal(offer.OfferType == "Gem" ? gem + 12 : gem, us.UserData.UserGem);
            Assert.Equal(offer.OfferType == "Orb" ? orb + 123 : orb, us.UserData.UserOrb);
            Assert.Equal("WaveActive", us.UserData.ActionType);
        }
    }

    [Fact]
    public void SalesmanCostIsCappedAndRoundedAndNeedsTheMinimumAndNoEventOffer()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            us.EarnCoin(20000 - us.UserData.UserCoin);
            // Forty Come calls sample random offers. With 20000 coins each one is priced at its
            // MaxCoinCost, and none is a Stone offer.
            for (int i = 0; i < 40; i++)
            {
                Assert.True(us.UpdateSalesmanAction(UserSalesman.Come));
                Assert.NotEqual("Stone", us.UserSalesman.SalesmanOffer.OfferType);
                Assert.Equal(us.UserSalesman.SalesmanOffer.MaxCoinCost, us.UserSalesman.CostAmount);
                Assert.Equal(us.UserSalesman.CostAmount / us.UserSalesman.SalesmanOffer.CoinConversionRate, us.UserSalesman.ReceiveAmount);
            }
            // Spending leaves 199 coins, too few for any offer, so Come returns false and the
            // salesman stays in Cooldown.
            us.SpendCurrency("Coin", 20000 - 199);
            us.UpdateSalesmanAction(UserSalesman.Cooldown);
            Assert.False(us.UpdateSalesmanAction(UserSalesman.Come));
            Assert.Equal(UserSalesman.Cooldown, us.UserSalesman.ActionType);

            // Jumping to wave 15 brings a salesman with no offer. He sells the seller store bundle
            // instead, adding 2000 coins to the 199 left and enabling game speed.
            us.UserData.CurrentWave = 15;
            us.CompleteWave();
            Assert.Equal(UserSalesman.Come, us.UserSalesman.ActionType);
            Assert.Null(us.UserSalesman.SalesmanOffer);
            us.EarnUserStoreProductSellerBundle(us.GetSellerStoreProduct());
            Assert.Equal(199 + 2000, us.UserData.UserCoin);
            Assert.True(us.UserStats.EnabledGameSpeed);
        }
    }

    [Fact]
    public void TheBonusmanComesAfterTheTutorialAndPaysForAWatchedVideo()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            // The bonusman is only scheduled once the tutorial is finished.
            FinishTutorial(us);
            us.CompleteWave();
            // After one wave the next bonusman wave lies between 1 and 4 inclusive, so the loop
            // below must reach him before wave 5.
            Assert.InRange(us.UserData.NextBonusmanWave, 1, 4);
            while (us.UserBonusman.ActionType != "Come")
            {
                Assert.True(us.UserData.CurrentWave < 5);
                us.CompleteWave();
            }
            Assert.Equal(UserData.ActionWaitForNpc, us.UserData.ActionType);
            Bonus bonus = us.UserBonusman.Bonus;
            long coin = us.UserData.UserCoin;
            long gem = us.UserData.UserGem;
            long orb = us.UserData.UserOrb;

            // The panel as BonusmanView opens it and the ad has played; its dialog animation is the scene's.
            BonusmanPanelView panel = game.Root.ViewManager.BonusmanPanelView;
            panel.UserBonusman = us.UserBonusman;
            panel.WatchingAds = true;
            // With WatchingAds set, HandleAdsWatched marks the ad watched, counts the WatchVideo
            // achievement and pays the bonus.
            panel.HandleAdsWatched();
            Assert.True(us.UserBonusman.AdsWatched);
            Assert.Equal("WaveActive", us.UserData.ActionType);
            Assert.Equal(1, us.UserAchievementList.Single(x => x.Achievement.AchievementType == "WatchVideo").Amount);
            // A coin bonus grows 10% per wave after the first: at wave 3, 100 × (1 + 0.1 × 2) =
            // 120, truncated by the long cast.
            Assert.Equal(bonus.BonusType == "Coin" ? coin + (long)(100 * (1 + 0.1f * (us.UserData.CurrentWave - 1))) : coin, us.UserData.UserCoin);
            Assert.Equal(bonus.BonusType == "Gem" ? gem + 5 : gem, us.UserData.UserGem);
            Assert.Equal(bonus.BonusType == "Orb" ? orb + 50 : orb, us.UserData.UserOrb);
            Assert.Equal(bonus.BonusType == "DamageBuff" ? 1 : 0, us.UserBonusDamage);
            // A damage buff sets the bonus damage to 1 for 3 waves.
            Assert.Equal(bonus.BonusType == "DamageBuff" ? 3 : 0, us.GetUserBonus("DamageBuff").RemainWave);
        }
    }

    [Fact]
    public void TheBonusmanNeverBringsTheSameBonusTwiceInARowNorAnEventBonusAndBuffsLastTheirWaves()
    {
        using (var game = new GameSession())
        {
            IUserService us = game.UserService;
            HashSet<string> seen = new HashSet<string>();
            string last = null;
            // Each of the 60 rounds draws a bonus with Come, sends him off with LeaveSadly, and
            // Cooldown clears the bonus for the next draw.
            for (int i = 0; i < 60; i++)
            {
                us.UpdateBonusmanAction("Come");
                Bonus bonus = us.UserBonusman.Bonus;
                Assert.NotEqual(last, bonus.BonusType);
                Assert.False(bonus.EventOnly);
                // Here a coin bonus pays 110, and every other bonus pays its BaseAmount.
                Assert.Equal(bonus.BonusType == "Coin" ? 110 : bonus.BaseAmount, us.UserBonusman.Amount);
                last = bonus.BonusType;
                seen.Add(last);
                us.UpdateBonusmanAction("LeaveSadly");
                us.UpdateBonusmanAction("Cooldown");
                Assert.Null(us.UserBonusman.Bonus);
            }
            // Over 60 draws all five non-event bonus types turn up.
            Assert.Equal(5, seen.Count);

            while (us.UserBonusman.Bonus == null || us.UserBonusman.Bonus.BonusType != "DamageBuff")
            {
                // Come is called again until a DamageBuff is drawn.
                us.UpdateBonusmanAction("Come");
            }
            game.Root.ViewManager.EarnPanelView.Init(us.UserBonusman.Bonus);
            Assert.Equal(1, us.UserBonusDamage);
            // RemainWave reads 3, 2, 1 as waves complete, and after the third the damage bonus is
            // back to 0.
            for (int wave = 0; wave < 3; wave++)
            {
                Assert.Equal(3 - wave, us.GetUserBonus("DamageBuff").RemainWave);
                us.CompleteWave();
            }
            Assert.Equal(0, us.UserBonusDamage);
        }
    }

    [Fact]
    public void TheNpcOverlayShownDuringABlackOutKeepsEachCallbackAndStaysUpToItsEnd()
    {
        using (var game = new GameSession())
        {
            TransitionOverlayView overlay = game.Root.ViewManager.TransitionOverlayView;
            int blackOutDone = 0;
            int npcDone = 0;
            overlay.ShowBlackOutOverlay(() => blackOutDone++);
            // Half a second into the black-out, the NPC overlay is requested. One second later
            // only the black-out callback has run and the overlay is still up; after eight more
            // seconds both have run once and it is hidden.
            game.Run(0.5f);
            overlay.ShowNPCAppearOverlay(true, () => npcDone++);
            game.Run(1f);
            Assert.Equal(1, blackOutDone);
            Assert.Equal(0, npcDone);
            Assert.True(overlay.TransitionOverlay.activeSelf);
            game.Run(8f);
            Assert.Equal(1, blackOutDone);
            Assert.Equal(1, npcDone);
            Assert.False(overlay.TransitionOverlay.activeSelf);
        }
    }
}
