using System;
using System.IO;
using Melsatra;
using Melsatra.Data;
using Melsatra.iCloudService;
using Melsatra.MailService;
using UnityEngine.SceneManagement;
using VELTEVEX.Services;

/// <summary>
/// Turns the save database into cloud save data and back; the iCloud save and the Facebook save
/// both carry it.
/// </summary>
public static class CommonCloud
{
    /// <summary>
    /// The save database file as it is on disk, dated now. With disconnect true the database is
    /// closed for the copy and opened again, so the copy holds every committed row; the Facebook
    /// save closes it itself and passes false.
    /// </summary>
    public static iCloudStoreData GetCloudData(bool disconnect)
    {
        MTDSQLiteDatabaseService database = null;
        if (disconnect)
        {
            database = SC.Resolve<MTDSQLiteDatabaseService>();
            database.Disconnect();
        }

        iCloudStoreData data = new iCloudStoreData();
        try
        {
            data.Database = File.ReadAllBytes(SQLiteDatabaseService.DatabasePath);
            data.SaveDate = DateTime.Now;
        }
        finally
        {
            if (database != null)
            {
                Reconnect(database);
            }
        }
        return data;
    }

    /// <summary>
    /// Replaces the save database file with the one in the cloud data, and the game starts again
    /// from it, as ProjectRoot.ResetGame starts again from an empty save. The database stays
    /// closed until then, so nothing of the old game in memory is written over the restored save.
    /// </summary>
    public static void RestoreDatabaseFromCloud(iCloudStoreData data)
    {
        SC.Resolve<MTDSQLiteDatabaseService>().Disconnect();
        File.WriteAllBytes(SQLiteDatabaseService.DatabasePath, data.Database);
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// A new connection is made, so the user and mail services drop the closed one.
    /// </summary>
    private static void Reconnect(MTDSQLiteDatabaseService database)
    {
        database.Connect();
        IUserService userService;
        if (SC.TryResolve(out userService))
        {
            userService.ResetConnection();
        }
        MailService.Instance.SetSQLiteConnection(database.Connection);
    }
}
