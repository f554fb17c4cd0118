using System;
using System.IO;
using Melsatra;
using Melsatra.Data;
using Melsatra.iCloudService;
using Melsatra.MailService;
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
    /// Replaces the save database file with the one in the cloud data. The game running now still
    /// holds the old save in memory, so it has to restart before it saves again.
    /// </summary>
    public static void RestoreDatabaseFromCloud(iCloudStoreData data)
    {
        MTDSQLiteDatabaseService database = SC.Resolve<MTDSQLiteDatabaseService>();
        database.Disconnect();
        try
        {
            File.WriteAllBytes(SQLiteDatabaseService.DatabasePath, data.Database);
        }
        finally
        {
            Reconnect(database);
        }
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
