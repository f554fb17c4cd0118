using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    /// <summary>
    /// Loads the fixed sequence of towers handed out by the gacha.
    /// </summary>
    public static class TowerGachaSequenceDao
    {
		/// <summary>
		/// The parameter is named towerPiece but holds a gacha sequence row.
		/// </summary>
		static TowerGachaSequence Map(DB.TowerGachaSequence towerPiece) {
			return new TowerGachaSequence {
				TowerGachaSequenceId = towerPiece.TowerGachaSequenceId, Sequence = towerPiece.Sequence, TowerId = towerPiece.TowerId
			};
		}

		public static IEnumerable<TowerGachaSequence> GetAll()
		{
			// Rows are not sorted by Sequence.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.TowerGachaSequence>().ToList().Select(Map);
		}
    }
}
