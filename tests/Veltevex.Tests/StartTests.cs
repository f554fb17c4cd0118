using System.Linq;
using Melsatra;
using Melsatra.AdsService;
using Melsatra.Data;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Models;
using VELTEVEX.Services;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartSetsUpANewGameAndASecondStartFindsTheSave()
    {
        using (var game = new GameSession())
        {
            InitialConfig initialConfig = InitialConfigDao.GetAll().First();
            UserData userData = game.UserService.UserData;
            Assert.Equal(initialConfig.InitialCoin, userData.UserCoin);
            Assert.Equal(initialConfig.InitialGem, userData.UserGem);
            Assert.Equal(initialConfig.InitialOrb, userData.UserOrb);
            Assert.Equal(1, userData.CurrentMapId);
            Assert.Equal(1, userData.CurrentWave);
            Assert.True(userData.Inited);
            Assert.Same(game.Root.Database, SC.Resolve<MTDSQLiteDatabaseService>());
            Assert.Same(game.Root.ViewManager, SC.Resolve<ViewManager>());
            Assert.Same(game.Root.UpdateManager, SC.Resolve<UpdateManager>());
            Assert.NotNull(SC.Resolve<IUnitOfWork>());
            Assert.NotNull(SC.Resolve<IAdsService>());
            Assert.NotNull(SC.Resolve<IAPService>());
            Assert.NotNull(SC.Resolve<VeltevexFacebookService>());
            Assert.NotNull(SC.Resolve<ServerEventService>());
            System.DateTime launchTime = userData.LaunchTime;
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                Assert.NotSame(userData, again.UserService.UserData);
                Assert.Equal(launchTime, again.UserService.UserData.LaunchTime);
            }
        }
    }
}
