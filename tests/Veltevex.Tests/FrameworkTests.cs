using System;
using System.IO;
using Melsatra;
using Melsatra.Data;
using SQLite;
using VELTEVEX.Business;
using VELTEVEX.Models;
using VELTEVEX.Services;
using VELTEVEX.Views;
using Xunit;

public class FrameworkTests
{
    private static T Stored<T>(string folder, string sql, params object[] args)
    {
        using (var connection = new SQLiteConnection(Path.Combine(folder, SQLiteDatabaseService.DatabaseFileName)))
        {
            return connection.ExecuteScalar<T>(sql, args);
        }
    }

    [Fact]
    public void TheContainerResolvesOnlyWhatIsRegistered()
    {
        using (var game = new GameSession())
        {
            FrameworkTests missing;
            Assert.Throws<InvalidOperationException>(() => SC.Resolve<FrameworkTests>());
            Assert.False(SC.TryResolve(out missing));
            Assert.Null(missing);

            CloudService started = SC.Resolve<CloudService>();
            CloudService other = new CloudService();
            SC.Register(other);
            Assert.Same(other, SC.Resolve<CloudService>());
            SC.Register(started);
        }
    }

    [Fact]
    public void GameTimeAndOffersCatchUpTheTimeAwayButNotAClockSetBack()
    {
        using (var game = new GameSession())
        {
            CloudSaveTests.FinishTutorial(game.UserService);
            UserStoreProductBundle starter = game.UserService.GetAvailableUserStoreProductBundle();
            game.Run(3f);
            game.Quit();
            float gameTime = Stored<float>(game.Folder, "SELECT game_time FROM user_data");
            int remain = Stored<int>(game.Folder, "SELECT remain_time FROM user_store_product_bundle WHERE store_product_id = 301");
            Assert.InRange(gameTime, 2f, 6f);
            Assert.True(remain < starter.StoreProduct.BundleDuration);

            // An hour away.
            Stored<int>(game.Folder, "UPDATE user_data SET sign_out_time = ?", DateTime.Now.AddHours(-1));
            // (Disposing a session deletes its folder: the later starts only quit.)
            GameSession again = new GameSession(game.Folder);
            Assert.InRange(GameTime.CurrentGameTime, gameTime + 3600f, gameTime + 3610f);
            Assert.InRange(((UserService)again.UserService).GetUserStoreProductBundle(301).RemainTime, remain - 3605, remain - 3600);
            again.Quit();

            // The device clock went back an hour.
            gameTime = Stored<float>(game.Folder, "SELECT game_time FROM user_data");
            remain = Stored<int>(game.Folder, "SELECT remain_time FROM user_store_product_bundle WHERE store_product_id = 301");
            Stored<int>(game.Folder, "UPDATE user_data SET sign_out_time = ?", DateTime.Now.AddHours(1));
            again = new GameSession(game.Folder);
            Assert.InRange(GameTime.CurrentGameTime, gameTime, gameTime + 10f);
            Assert.Equal(remain, ((UserService)again.UserService).GetUserStoreProductBundle(301).RemainTime);
            again.Quit();
        }
    }

    [Fact]
    public void AWeakSubscriptionEndsWhenItsViewIsDisposedOrDestroyed()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            TopCurrencyView view = game.Root.ViewManager.TopCurrencyView;
            view.Init();
            userService.EarnCoin(5);
            string coins = view.CoinText.text;
            Assert.Equal(userService.UserData.UserCoin.ShortenNumberText(), coins);
            view.Close();
            userService.EarnCoin(5);
            Assert.Equal(coins, view.CoinText.text);

            // A subscription the view does not dispose ends with the view.
            IDisposable subscription = PropertyWeakSubscription.Subscribe(userService.UserData, () => userService.UserData.UserGem, view.OnUserGemChanged);
            userService.EarnGem(5);
            string gems = view.GemText.text;
            Assert.Equal(userService.UserData.UserGem.ShortenNumberText(), gems);
            UnityEngine.Object.Destroy(view);
            game.Run(GameSession.Step);
            userService.EarnGem(5);
            Assert.Equal(gems, view.GemText.text);
        }
    }

    [Fact]
    public void SavedAndRemovedRowsReachTheDatabaseOnlyOnCommit()
    {
        using (var game = new GameSession())
        {
            IUserService userService = game.UserService;
            long gems = userService.UserData.UserGem;
            userService.EarnGem(10);
            UserEvent userEvent = userService.GetUserEvent(1);
            UserEventDao.Remove(userEvent);
            Assert.Equal(gems, Stored<long>(game.Folder, "SELECT user_gem FROM user_data"));
            userService.CommitUnitOfWork();
            Assert.Equal(gems, Stored<long>(game.Folder, "SELECT user_gem FROM user_data"));
            Assert.Equal(1, Stored<int>(game.Folder, "SELECT count(*) FROM user_event"));
            userService.CommitDatabase();
            Assert.Equal(gems + 10, Stored<long>(game.Folder, "SELECT user_gem FROM user_data"));
            Assert.Equal(0, Stored<int>(game.Folder, "SELECT count(*) FROM user_event"));

            // Saved again after its removal, the row stays.
            userService.UpdateUltraStoneAndCaught(userEvent.EventId, 3, 1);
            UserEventDao.Remove(userEvent);
            UserEventDao.Save(userEvent);
            userService.CommitUnitOfWork();
            userService.CommitDatabase();
            Assert.Equal(3, Stored<int>(game.Folder, "SELECT ultra_stone_earn FROM user_event"));
        }
    }
}
