/*
 * Reads the UI text table and copies each row's UITextId, UITextName and seven language columns
 * into UIText objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class UITextDao
    {
		static UIText Map(DB.UIText uiText) {
			return new UIText {
				UITextId = uiText.UITextId, UITextName = uiText.UITextName, TextEN = uiText.TextEN, TextZHTW = uiText.TextZHTW, TextZHCN = uiText.TextZHCN, TextFR = uiText.TextFR, TextPTBR = uiText.TextPTBR, TextJP = uiText.TextJP, TextKR = uiText.TextKR
			};
		}

		public static IEnumerable<UIText> GetAll()
		{
			// No index by UITextName is built; callers get a flat sequence.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.UIText>().ToList().Select(Map);
		}
    }
}
