/*
 * Starts a new game and checks the save begins from the initial config at map 1 wave 1. It also
 * checks that the service container resolves the same database, view manager and update manager
 * the root holds. A second session on the same folder reloads the save into a new UserData with
 * the same launch time. Both sessions must have exactly one user skill row per player skill.
 */
using System.Linq;
using Melsatra;
using Melsatra.Data;
using SQLite;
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
            AssertOneRowPerSkill(game.Root.Database.Connection);
            // The launch time is kept so the reloaded save can be compared; equal values across a
            // new UserData instance show it was read back rather than set again.
            System.DateTime launchTime = userData.LaunchTime;
            game.Quit();

            using (var again = new GameSession(game.Folder))
            {
                Assert.NotSame(userData, again.UserService.UserData);
                Assert.Equal(launchTime, again.UserService.UserData.LaunchTime);
                AssertOneRowPerSkill(again.Root.Database.Connection);
            }
        }
    }

    /// <summary>
    /// No row may have id 0, and the distinct skill count must equal the row count, so no skill
    /// appears twice: 18 rows for 18 skills pass, 19 do not.
    /// </summary>
    private static void AssertOneRowPerSkill(SQLiteConnection connection)
    {
        Assert.Equal(0, connection.ExecuteScalar<int>("select count(*) from user_player_skill where user_player_skill_id = 0"));
        Assert.Equal(connection.ExecuteScalar<int>("select count(distinct player_skill_id) from user_player_skill"), connection.ExecuteScalar<int>("select count(*) from user_player_skill"));
    }
}
