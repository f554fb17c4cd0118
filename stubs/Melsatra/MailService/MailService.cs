// Stand-in for the maker's mail service (Melsatra.MailService), which fetches the player's mails and their rewards from the game's mail server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Melsatra.MailService
{
    /// <summary>
    /// The mailbox is the file mail.json in persistentDataPath: a JSON array of MailInfo
    /// ({"MailId": 1, "Title": "...", "Message": "...", "RewardList": [{"RewardType": "gem",
    /// "RewardValue": 10}]}). No file, no mail. Removing a mail rewrites the file.
    /// </summary>
    public class MailService
    {
        private static MailService _Instance;

        public static MailService Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new MailService();
                }
                return _Instance;
            }
        }

        private string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "mail.json"); }
        }

        public void Init(SQLiteConnection connection, string deviceId, string appId, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(true);
            }
        }

        public void SetSQLiteConnection(SQLiteConnection connection)
        {
        }

        public void GetMailList(Action<List<MailInfo>> callback, bool forceUpdate)
        {
            if (callback != null)
            {
                callback(ReadMails());
            }
        }

        /// <summary>
        /// The callback gets the removed mail, or null when no mail has that id.
        /// </summary>
        public void RemoveMail(int mailId, Action<MailInfo> callback)
        {
            List<MailInfo> mails = ReadMails();
            MailInfo mail = mails.FirstOrDefault(x => x.MailId == mailId);
            if (mail != null)
            {
                mails.Remove(mail);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(mails));
            }
            if (callback != null)
            {
                callback(mail);
            }
        }

        private List<MailInfo> ReadMails()
        {
            if (!File.Exists(FilePath))
            {
                return new List<MailInfo>();
            }
            return JsonSerializer.Deserialize<List<MailInfo>>(File.ReadAllText(FilePath));
        }
    }
}
