using System.Collections.Generic;
using VELTEVEX.Models;
using VELTEVEX.Business;
using UnityEngine;
using Melsatra;

namespace VELTEVEX.Services
{
    public class NotificationService
    {
        private IUserService _userService;
        public void Init(IUserService userService, string appId, string googleProjectId = null)
        {
            this._userService = userService;
        }

        static void OnNotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive)
        { 
            Debug.Log("recevie notification: " + message);
        }
#if !NOTIFICATION_DISABLER
        public void ScheduleLocalNotification()
        {
        }
#endif
    }
}
