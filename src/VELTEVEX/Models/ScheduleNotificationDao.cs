/*
 * Reads the schedule notification table and copies each row's id and its TextEN, TextZHTW and
 * TextZHCN columns into ScheduleNotification objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class ScheduleNotificationDao
    {
		static ScheduleNotification Map(DB.ScheduleNotification scheduleNotification) {
			return new ScheduleNotification {
				ScheduleNotificationId = scheduleNotification.ScheduleNotificationId, TextEN = scheduleNotification.TextEN, TextZHTW = scheduleNotification.TextZHTW, TextZHCN = scheduleNotification.TextZHCN
			};
		}

		public static IEnumerable<ScheduleNotification> GetAll()
		{
			// Each call reads the whole table again; nothing is cached between calls.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.ScheduleNotification>().ToList().Select(Map);
		}
    }
}
