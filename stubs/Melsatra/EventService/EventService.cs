// Stand-in for the maker's event service (Melsatra.EventService), which asks the game's event server for the running events and its time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Melsatra.EventService
{
    /// <summary>
    /// The server's events are the file events.json in persistentDataPath: a JSON array of
    /// ServerEventInfo ({"EventId": 1, "StartBuyTime": ..., "EndTime": ...}, Unix seconds). No
    /// file, no events. The server's time is this machine's clock.
    /// </summary>
    public class EventService
    {
        private static EventService _Instance;

        public static EventService Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new EventService();
                }
                return _Instance;
            }
        }

        public void Init(string appId, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(true);
            }
        }

        /// <summary>
        /// Unix seconds.
        /// </summary>
        public long GetNowServerTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The events that have not ended yet, in the file's order.
        /// </summary>
        public void GetActiveEventInfo(Action<List<ServerEventInfo>> callback, bool forceUpdate)
        {
            List<ServerEventInfo> events = new List<ServerEventInfo>();
            string path = Path.Combine(Application.persistentDataPath, "events.json");
            if (File.Exists(path))
            {
                long now = GetNowServerTime();
                events = JsonSerializer.Deserialize<List<ServerEventInfo>>(File.ReadAllText(path)).Where(x => x.EndTime >= now).ToList();
            }
            if (callback != null)
            {
                callback(events);
            }
        }
    }
}
