using System;
using System.Globalization;

namespace Melsatra.iCloudService
{
    /// <summary>
    /// A save as it goes to the cloud: the bytes of the save database file and when they were
    /// taken. As a string (GetiCloudData, EncodeFromiCloudString): the date in round-trip format,
    /// a newline, then the bytes in base64.
    /// </summary>
    public class iCloudStoreData
    {
        public byte[] Database { get; set; }

        public DateTime SaveDate { get; set; }

        public string GetiCloudData()
        {
            return SaveDate.ToString("o", CultureInfo.InvariantCulture) + "\n" + Convert.ToBase64String(Database);
        }

        /// <summary>
        /// Reads a string made by GetiCloudData into this object.
        /// </summary>
        public void EncodeFromiCloudString(string data)
        {
            int newline = data.IndexOf('\n');
            SaveDate = DateTime.Parse(data.Substring(0, newline), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            Database = Convert.FromBase64String(data.Substring(newline + 1));
        }
    }
}
