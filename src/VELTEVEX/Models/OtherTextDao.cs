/*
 * Reads the other text table, where each row holds one text in seven language columns under an
 * OtherTextType and ReferenceId, and copies it into an OtherText.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class OtherTextDao
    {
		static OtherText Map(DB.OtherText otherText) {
			return new OtherText {
				OtherTextId = otherText.OtherTextId, OtherTextType = otherText.OtherTextType, ReferenceId = otherText.ReferenceId, TextEN = otherText.TextEN, TextZHTW = otherText.TextZHTW, TextZHCN = otherText.TextZHCN, TextFR = otherText.TextFR, TextPTBR = otherText.TextPTBR, TextJP = otherText.TextJP, TextKR = otherText.TextKR
			};
		}

		public static IEnumerable<OtherText> GetAll()
		{
			// Every language column is copied as is; no language is picked here.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.OtherText>().ToList().Select(Map);
		}
    }
}
