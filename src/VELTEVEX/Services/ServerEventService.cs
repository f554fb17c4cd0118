/*
 * Tracks the one server event the player currently takes part in and answers timing, spawn and
 * reward queries about it. RefreshFromServer, run after Init, pairs the first server event with
 * the player's stored UserEvent into an EventInfo kept in ActiveEvent. The ActiveEvent setter
 * keeps EventOn in step and notifies listeners. Timing methods compare that event's StartBuyTime
 * and EndTime with the server clock, and the spawn and stone methods roll against the rate row the
 * user service returns for its rate type.
 */
using System;
using UnityEngine;
using VELTEVEX.Models;
using VELTEVEX.Business;
using System.ComponentModel;
using Melsatra;
using Melsatra.EventService;

namespace VELTEVEX.Services
{
    public class ServerEventService : INotifyPropertyChanged
    {
        private IUserService _UserService;

        public event PropertyChangedEventHandler PropertyChanged;

        public IUserService UserService
        {
            get
            {
                if (this._UserService == null)
                {
                    this._UserService = SC.Resolve<IUserService>();
                }
                return this._UserService;
            }
        }

        private EventInfo _activeEvent;
        /// <summary>
        /// Every assignment goes through this setter, so EventOn is true exactly while an event is
        /// held.
        /// </summary>
        private EventInfo ActiveEvent
        {
            get
            {
                return this._activeEvent;
            }
            set
            {
                this._activeEvent = value;
                this.EventOn = this._activeEvent != null;
            }
        }

        private bool _eventOn;
        public bool EventOn
        {
            get
            {
                return this._eventOn;
            }
            // Raises PropertyChanged only when the value actually flips, so refreshes that keep
            // the same state notify no one.
            private set
            {
                if(this._eventOn != value)
                {
                    this._eventOn = value;
                    this.RaisePropertyChanged("EventOn", PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Before the event opens this returns the time left until it opens, and while it runs it
        /// returns the time left until it ends. With no event, or after the end, it returns 0. For
        /// example, with StartBuyTime 1000 and EndTime 5000, now 800 gives 200, now 3000 gives 2000
        /// and now 6000 gives 0.
        /// </summary>
        public long GetEventRemainTime()
        {
            if (this.ActiveEvent != null)
            {
                long now = Melsatra.EventService.EventService.Instance.GetNowServerTime();
                if (now <= this.ActiveEvent.StartBuyTime)
                {
                    return this.ActiveEvent.StartBuyTime - now;
                }
                else if(now <= this.ActiveEvent.EndTime)
                {
                    return this.ActiveEvent.EndTime - now;
                }
            }
            return 0;
        }

        public bool IsEventWaitingStart()
        {
            if (this.ActiveEvent != null)
            {
                long now = Melsatra.EventService.EventService.Instance.GetNowServerTime();
                return now <= this.ActiveEvent.StartBuyTime;
            }
            return false;
        }

        /// <summary>
        /// Drops the event once the server clock passes EndTime, which turns EventOn off and
        /// notifies listeners. It only clears and never loads a new event.
        /// </summary>
        public void CheckEventActive()
        {
            if(this.ActiveEvent != null)
            {
                long now = Melsatra.EventService.EventService.Instance.GetNowServerTime();
                if(now > this.ActiveEvent.EndTime)
                {
                    this.ActiveEvent = null;
                }
            }
        }

        public void RefreshFromServer()
        {
            // Only the first entry of the server list is used, and only if the player has a local
            // UserEvent for its EventId. A null or empty list, or no local record, clears the
            // active event.
            Melsatra.EventService.EventService.Instance.GetActiveEventInfo((eventList) => {
                if(eventList != null && eventList.Count > 0)
                {
                    ServerEventInfo info = eventList[0];
                    UserEvent ue = this.UserService.GetUserEvent(info.EventId);
                    if(ue != null)
                    {
                        this.ActiveEvent = new EventInfo(ue, info);
                    }
                    else
                    {
                        this.ActiveEvent = null;
                    }
                }
                else
                {
                    this.ActiveEvent = null;
                }
            }, false);
        }

        /// <summary>
        /// The refresh runs once the event service calls back, whatever success value it reports.
        /// </summary>
        public void Init()
        {
            Melsatra.EventService.EventService.Instance.Init("veltevex", (success) => {
                this.RefreshFromServer();
            });
        }

        public int TowerId
        {
            get
            {
                return (this.ActiveEvent != null) ? this.ActiveEvent.TowerId : 0;
            }
        }

        public int EnemyId
        {
            get
            {
                return (this.ActiveEvent != null) ? this.ActiveEvent.EnemyId : 0;
            }
        }

        public int EventId
        {
            get
            {
                return (this.ActiveEvent != null) ? this.ActiveEvent.EventId : 0;
            }
        }

        /// <summary>
        /// Random.value lies between 0 and 1, so an AppearChance of 0.25 makes roughly a quarter of
        /// calls return true.
        /// </summary>
        public bool CanSpawnEnemy()
        {
            if(this.ActiveEvent != null)
            {
                UltraEnemyRate rate = this.UserService.GetUltraEnemyRate(this.ActiveEvent.EnemyRateType, 0);
                if (rate != null)
                {
                    return rate.AppearChance > UnityEngine.Random.value;
                }
            }
            return false;
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, hence the +1: StoneDropMin 2 and
        /// StoneDropMax 5 yield 2, 3, 4 or 5. Returns 0 with no event or no rate row.
        /// </summary>
        public int CanEarnStone()
        {
            if (this.ActiveEvent != null)
            {
                UltraEnemyRate rate = this.UserService.GetUltraEnemyRate(this.ActiveEvent.EnemyRateType, 0);
                if (rate != null)
                {
                    return UnityEngine.Random.Range(rate.StoneDropMin, rate.StoneDropMax + 1);
                }
            }
            return 0;
        }

        /// <summary>
        /// An eventId of 0 means the active event. With no active event it stays 0 and is passed on
        /// unchanged.
        /// </summary>
        public void EarnStone(int stone, int caught = 1, int eventId = 0)
        {
            if(eventId == 0)
            {
                eventId = this.EventId;
            }
            UserService.UpdateUltraStoneAndCaught(eventId, stone, caught);
        }

        public long GetServerTime()
        {
            return Melsatra.EventService.EventService.Instance.GetNowServerTime();
        }
    }

    public class EventInfo
    {
        private UserEvent _event;
        private ServerEventInfo _serverEventInfo;
        /// <summary>
        /// A stored LastStartTime that differs from the server's StartBuyTime marks a new run of
        /// the event. In that case the catch count and earned stones are zeroed and the new start
        /// time is saved at once. Both arguments are dereferenced here.
        /// </summary>
        public EventInfo(UserEvent userEvent, ServerEventInfo serverEventInfo)
        {
            this._event = userEvent;
            this._serverEventInfo = serverEventInfo;
            if(userEvent.LastStartTime != serverEventInfo.StartBuyTime)
            {
                userEvent.KnomesCaught = 0;
                userEvent.UltraStoneEarn = 0;
                userEvent.LastStartTime = serverEventInfo.StartBuyTime;
                UserEventDao.Save(userEvent);
            }
        }

        public long StartBuyTime
        {
            get
            {
                return (this._serverEventInfo != null) ?this._serverEventInfo.StartBuyTime : 0L;
            }
        }

        public long EndTime
        {
            get
            {
                return (this._serverEventInfo != null) ? this._serverEventInfo.EndTime : 0L;
            }
        }

        public int TowerId
        {
            get
            {
                return (this._event != null) ? this._event.Event.TowerId : 0;
            }
        }

        public int EnemyId
        {
            get
            {
                return (this._event != null) ? this._event.Event.EnemyId : 0;
            }
        }

        public int EnemyRateType
        {
            get
            {
                return (this._event != null) ? this._event.Event.EnemyRateType : 0;
            }
        }

        public int EventId
        {
            get
            {
                return (this._event != null) ? this._event.EventId : 0;
            }
        }

        /// <summary>
        /// Each call adds the stones, counts one more catch and persists the record immediately.
        /// </summary>
        public void AddEarnStone(int stone)
        {
            if(this._event != null)
            {
                this._event.UltraStoneEarn += stone;
                this._event.KnomesCaught++;
                UserEventDao.Save(this._event);
            }
        }
    }
}
