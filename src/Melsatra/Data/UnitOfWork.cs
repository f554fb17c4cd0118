using System;
using System.Collections.Generic;

namespace Melsatra.Data
{
    /// <summary>
    /// Rows saved or removed since the last Commit, each kept once, in the order first touched.
    /// A row is written as it is at Commit time, so saving the same row object again costs nothing.
    /// Commit writes through IDataAccessObjectExtensionMethods.Connection, inside the caller's
    /// transaction when one is open (UserService.CommitUnitOfWork opens one, CommitDatabase ends
    /// it).
    /// </summary>
    public class UnitOfWork : IUnitOfWork
    {
        private object _Lock = new object();
        private List<IDataAccessObject> _SavedList = new List<IDataAccessObject>();
        private List<IDataAccessObject> _RemovedList = new List<IDataAccessObject>();

        public void Save(IDataAccessObject dataAccessObject)
        {
            lock (_Lock)
            {
                _RemovedList.Remove(dataAccessObject);
                if (!_SavedList.Contains(dataAccessObject))
                {
                    _SavedList.Add(dataAccessObject);
                }
            }
        }

        public void Remove(IDataAccessObject dataAccessObject)
        {
            lock (_Lock)
            {
                _SavedList.Remove(dataAccessObject);
                if (!_RemovedList.Contains(dataAccessObject))
                {
                    _RemovedList.Add(dataAccessObject);
                }
            }
        }

        /// <summary>
        /// Saved rows are inserted or replaced by their primary key, removed rows deleted by it. A
        /// row saved before it was created (its AutoIncrement key still 0) is left to its Create.
        /// </summary>
        public void Commit()
        {
            lock (_Lock)
            {
                SQLiteConnection connection = IDataAccessObjectExtensionMethods.Connection;
                foreach (IDataAccessObject dataAccessObject in _SavedList)
                {
                    TableMapping.Column key = connection.GetMapping(dataAccessObject.GetType()).PK;
                    if (key != null && key.IsAutoInc && Convert.ToInt64(key.GetValue(dataAccessObject)) == 0)
                    {
                        continue;
                    }
                    connection.InsertOrReplace(dataAccessObject);
                }
                foreach (IDataAccessObject dataAccessObject in _RemovedList)
                {
                    connection.Delete(dataAccessObject);
                }
                _SavedList.Clear();
                _RemovedList.Clear();
            }
        }
    }
}
