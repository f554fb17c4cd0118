/*
 * Reads the tower slot table and copies each row's TowerSlotId, Slot and UnlockOrder into
 * TowerSlot objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class TowerSlotDao
    {
		static TowerSlot Map(DB.TowerSlot towerSlot) {
			return new TowerSlot {
				TowerSlotId = towerSlot.TowerSlotId, Slot = towerSlot.Slot, UnlockOrder = towerSlot.UnlockOrder
			};
		}

		public static IEnumerable<TowerSlot> GetAll()
		{
			// Rows come back in query order; nothing sorts them by UnlockOrder.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.TowerSlot>().ToList().Select(Map);
		}
    }
}
