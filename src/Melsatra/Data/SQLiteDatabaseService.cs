using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Melsatra.Data
{
    /// <summary>
    /// Owns the game's SQLite connection, installs the database and keeps the application version
    /// it was last opened with. The start calls, in this order:
    ///   Connect();                 opens persistentDataPath/veltevex.db, installing it first
    ///   IList&lt;int&gt; previousVersion = CheckVersion(ApplicationDetails.CurrentDetails.ApplicationVersion);
    ///   SC.Register(service); SC.Register&lt;IUnitOfWork&gt;(service.UnitOfWork);
    /// then hands previousVersion on (ViewManager.Init). Disconnect and Connect may follow at any
    /// time (the Facebook save does); only CheckVersion runs Upgrade.
    /// DateTime columns are stored as ticks (sqlite-net's default).
    /// </summary>
    public abstract class SQLiteDatabaseService
    {
        public const string DatabaseFileName = "veltevex.db";
        public const string ScriptFileName = "veltevex.sql";

        protected SQLiteDatabaseService()
        {
            UnitOfWork = new UnitOfWork();
        }

        public SQLiteConnection Connection { get; private set; }

        /// <summary>
        /// The one unit of work of this service; it outlives Disconnect and Connect.
        /// </summary>
        public UnitOfWork UnitOfWork { get; private set; }

        public static string DatabasePath
        {
            get { return Path.Combine(Application.persistentDataPath, DatabaseFileName); }
        }

        /// <summary>
        /// Opens the database file. When it does not exist yet, it is made from the shipped script
        /// StreamingAssets/veltevex.sql (schema and master rows); without the script it starts
        /// empty. The DAOs' connection and unit of work are set to this service's.
        /// </summary>
        public void Connect()
        {
            bool install = !File.Exists(DatabasePath);
            Connection = new SQLiteConnection(DatabasePath, true);
            if (install)
            {
                Install();
            }
            IDataAccessObjectExtensionMethods.Connection = Connection;
            IDataAccessObjectExtensionMethods.UnitOfWork = UnitOfWork;
        }

        public void Disconnect()
        {
            Connection.Close();
            Connection = null;
            IDataAccessObjectExtensionMethods.Connection = null;
        }

        /// <summary>
        /// Runs Upgrade with the version recorded by the last run (an empty list on a fresh
        /// install), records currentVersion ("a.b.c") in its place and returns the previous one.
        /// </summary>
        public IList<int> CheckVersion(string currentVersion)
        {
            Connection.Execute("CREATE TABLE IF NOT EXISTS application_version (version varchar)");
            string recorded = Connection.ExecuteScalar<string>("SELECT version FROM application_version");
            IList<int> previousVersion = string.IsNullOrEmpty(recorded) ? new List<int>() : recorded.Split('.').Select(int.Parse).ToList();
            Upgrade(previousVersion);
            Connection.RunInTransaction(() =>
            {
                Connection.Execute("DELETE FROM application_version");
                Connection.Execute("INSERT INTO application_version (version) VALUES (?)", currentVersion);
            });
            return previousVersion;
        }

        /// <summary>
        /// Brings the tables up to this version; runs at every start.
        /// </summary>
        public virtual void Upgrade(IList<int> previousVersion)
        {
        }

        /// <summary>
        /// A script that fails leaves no database file behind, so the next start installs again.
        /// </summary>
        private void Install()
        {
            string scriptPath = Path.Combine(Application.streamingAssetsPath, ScriptFileName);
            if (!File.Exists(scriptPath))
            {
                Debug.LogWarning("Database: no " + scriptPath + ", so no master data");
                return;
            }
            try
            {
                Connection.RunInTransaction(() =>
                {
                    if (SQLitePCL.raw.sqlite3_exec(Connection.Handle, File.ReadAllText(scriptPath)) != SQLitePCL.raw.SQLITE_OK)
                    {
                        throw SQLiteException.New(SQLite3.Result.Error, SQLitePCL.raw.sqlite3_errmsg(Connection.Handle).utf8_to_string());
                    }
                });
            }
            catch (Exception)
            {
                Connection.Close();
                File.Delete(DatabasePath);
                throw;
            }
        }
    }
}
