/*
 * Reads the tower gacha sequence table and copies each row's id, Sequence value and TowerId into
 * TowerGachaSequence objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class TowerGachaSequenceDao
    {
		static TowerGachaSequence Map(DB.TowerGachaSequence towerGachaSequence) {
			return new TowerGachaSequence {
				TowerGachaSequenceId = towerGachaSequence.TowerGachaSequenceId, Sequence = towerGachaSequence.Sequence, TowerId = towerGachaSequence.TowerId
			};
		}

		public static IEnumerable<TowerGachaSequence> GetAll()
		{
			// Rows come back in query order; nothing sorts them by Sequence.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.TowerGachaSequence>().ToList().Select(Map);
		}
    }
}
