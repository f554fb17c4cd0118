/*
 * Uses the SQLite database service on its own in a temporary data folder, without starting the
 * game. A first connection reports no earlier version and creates the user tables. A UserMap row
 * is created, changed and committed. After reconnecting, the check reports the stored 1.2.0 and
 * the row reads back with its latest value. The test then removes the row and makes a new one
 * under the same MapId.
 */
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Business;
using VELTEVEX.Models;
using Xunit;

public class DatabaseTests
{
    [Fact]
    public void UpgradeMakesTheUserTablesAndASavedRowReadsBack()
    {
        using (new DataFolder())
        {
            var database = new MTDSQLiteDatabaseService();
            database.Connect();
            // An empty folder has no recorded version, so the check returns an empty list.
            Assert.Empty(database.CheckVersion("1.2.0"));
            Assert.NotEmpty(database.Connection.GetTableInfo("user_map"));

            Assert.Empty(UserMapDao.GetAll());
            var userMap = new UserMap() { MapId = 3, WaveRecord = 1 };
            userMap.Create();
            userMap.WaveRecord = 7;
            userMap.Save();
            // Commits the unit of work before disconnecting, so the saved WaveRecord 7 is written.
            database.UnitOfWork.Commit();
            database.Disconnect();

            var reopened = new MTDSQLiteDatabaseService();
            reopened.Connect();
            // The reopened database reports the version recorded by the first check, as major,
            // minor and patch.
            Assert.Equal(new[] { 1, 2, 0 }, reopened.CheckVersion("1.2.0"));
            UserMap read = UserMapDao.GetAll().Single();
            Assert.Equal(3, read.MapId);
            Assert.Equal(7, read.WaveRecord);

            // A removed row can be made again under the same key.
            read.Remove();
            // The removal is committed before a row with MapId 3 is created again.
            reopened.UnitOfWork.Commit();
            new UserMap() { MapId = 3, WaveRecord = 2 }.Create();
            Assert.Equal(2, UserMapDao.GetAll().Single().WaveRecord);
            reopened.Disconnect();
        }
    }
}
