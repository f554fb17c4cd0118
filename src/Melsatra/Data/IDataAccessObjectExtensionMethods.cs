using System;

namespace Melsatra.Data
{
    /// <summary>
    /// The connection every DAO reads, and the writes of a row. Create inserts at once (the DAOs
    /// read the key back right after it); Save and Remove wait in UnitOfWork until it commits.
    /// SQLiteDatabaseService.Connect sets both properties.
    /// </summary>
    public static class IDataAccessObjectExtensionMethods
    {
        public static SQLiteConnection Connection { get; set; }

        public static UnitOfWork UnitOfWork { get; set; }

        /// <summary>
        /// An AutoIncrement key left at 0 is given by SQLite; one the caller set is kept (user_map's
        /// key is the map id, for example).
        /// </summary>
        public static void Create(this IDataAccessObject dataAccessObject)
        {
            TableMapping.Column key = Connection.GetMapping(dataAccessObject.GetType()).PK;
            if (key != null && key.IsAutoInc && Convert.ToInt64(key.GetValue(dataAccessObject)) != 0)
            {
                // sqlite-net leaves AutoIncrement columns out of an insert unless it replaces.
                Connection.Insert(dataAccessObject, "OR REPLACE");
            }
            else
            {
                Connection.Insert(dataAccessObject);
            }
        }

        public static void Save(this IDataAccessObject dataAccessObject)
        {
            UnitOfWork.Save(dataAccessObject);
        }

        public static void Remove(this IDataAccessObject dataAccessObject)
        {
            UnitOfWork.Remove(dataAccessObject);
        }
    }
}
