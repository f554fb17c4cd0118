// Stand-in for the maker's iCloud service (Melsatra.iCloudService), which keeps a save in the player's iCloud.
using System;
using System.IO;
using UnityEngine;

namespace Melsatra.iCloudService
{
    /// <summary>
    /// The cloud is the file icloud.txt in persistentDataPath, holding
    /// iCloudStoreData.GetiCloudData(). Init always succeeds.
    /// </summary>
    public class iCloudService
    {
        private static iCloudService _Instance;

        public static iCloudService Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new iCloudService();
                }
                return _Instance;
            }
        }

        private bool _Inited;

        private string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "icloud.txt"); }
        }

        public void Init(Action<bool> callback)
        {
            _Inited = true;
            if (callback != null)
            {
                callback(true);
            }
        }

        public bool IsInited()
        {
            return _Inited;
        }

        public void AddDataToCloud(iCloudStoreData data, Action<bool> callback)
        {
            File.WriteAllText(FilePath, data.GetiCloudData());
            if (callback != null)
            {
                callback(true);
            }
        }

        /// <summary>
        /// The callback gets null when nothing is in the cloud.
        /// </summary>
        public void GetFileFromCloud(Action<iCloudStoreData> callback)
        {
            iCloudStoreData data = null;
            if (File.Exists(FilePath))
            {
                data = new iCloudStoreData();
                data.EncodeFromiCloudString(File.ReadAllText(FilePath));
            }
            if (callback != null)
            {
                callback(data);
            }
        }
    }
}
