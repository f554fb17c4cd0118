/*
 * Reads the tower text table, where each row is one text for a TowerId and TowerTextType in seven
 * language columns, and copies it into TowerText objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class TowerTextDao
    {
		static TowerText Map(DB.TowerText towerText) {
			return new TowerText {
				TowerTextId = towerText.TowerTextId, TowerId = towerText.TowerId, TowerTextType = towerText.TowerTextType, TextEN = towerText.TextEN, TextZHTW = towerText.TextZHTW, TextZHCN = towerText.TextZHCN, TextFR = towerText.TextFR, TextPTBR = towerText.TextPTBR, TextJP = towerText.TextJP, TextKR = towerText.TextKR
			};
		}

		public static IEnumerable<TowerText> GetAll()
		{
			// Texts for all towers come back in one flat sequence.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.TowerText>().ToList().Select(Map);
		}
    }
}
