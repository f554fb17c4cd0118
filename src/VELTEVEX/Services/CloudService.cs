/*
 * Wraps the cloud save service. Uploading first commits the user service's pending work and
 * database and makes sure the cloud service is initialized. It then sends the collected cloud data
 * and records the save time on success; fetching and restoring are passed straight through.
 */
using System;
using Melsatra;
using Melsatra.iCloudService;
using UnityEngine;

namespace VELTEVEX.Services
{
    public class CloudService
    {
        /// <summary>
        /// Resolved lazily through SC and cached; while resolution yields null it is retried on
        /// each access, and callers skip the commit.
        /// </summary>
        public IUserService UserService
        {
            get
            {
                if (_UserService == null)
                {
                    SC.TryResolve(out _UserService);
                }
                return _UserService;
            }
        }
        private IUserService _UserService;

        public void Init(Action<bool> callback = null)
        {
            iCloudService.Instance.Init((bool inited) =>
            {
                // A null callback means the init result is simply ignored.
                if (callback == null)
                {
                    return;
                }
                if (inited)
                {
                    callback(true);
                }
                else
                {
                    callback(false);
                }
            });
        }

        public void UploadDatabaseToCloud(Action<bool> callback = null)
        {
            if (UserService != null)
            {
                // These commits happen before CloudSave gathers the data, in this order: unit of
                // work, then database.
                UserService.CommitUnitOfWork();
                UserService.CommitDatabase();
            }
            if (iCloudService.Instance.IsInited())
            {
                CloudSave(callback);
                return;
            }
            iCloudService.Instance.Init((bool inited) =>
            {
                if (inited)
                {
                    CloudSave(callback);
                }
                else if (callback != null)
                {
                    callback(false);
                }
            });
        }
        private void CloudSave(Action<bool> callback = null)
        {
            var cloudData = CommonCloud.GetCloudData(true);
            // The timestamp is taken before the upload starts, in local time and current-culture
            // format, and is stored only if the upload succeeds.
            var saveDate = System.DateTime.Now.ToString();
            iCloudService.Instance.AddDataToCloud(cloudData, (bool result) =>
            {
                if (result)
                {
                    PlayerPrefs.SetString("last_cloud_save_date", saveDate);
                }

                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        public void GetDatabaseFromCloud(Action<iCloudStoreData> callback)
        {
            iCloudService.Instance.GetFileFromCloud(callback);
        }

        public void RestoreDatabaseFromCloud(iCloudStoreData data)
        {
            CommonCloud.RestoreDatabaseFromCloud(data);
        }
    }
}
