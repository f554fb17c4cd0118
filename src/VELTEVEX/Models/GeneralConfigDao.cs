/*
 * Reads the general config table as key/value rows and copies each row's GeneralConfigId, Key and
 * Value into a GeneralConfig object.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class GeneralConfigDao
    {
		static GeneralConfig Map(DB.GeneralConfig generalConfig) {
			return new GeneralConfig {
				GeneralConfigId = generalConfig.GeneralConfigId, Key = generalConfig.Key, Value = generalConfig.Value
			};
		}

		public static IEnumerable<GeneralConfig> GetAll()
		{
			// Nothing is filtered or ordered, so an empty table gives an empty sequence and
			// duplicate keys pass through unchanged.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.GeneralConfig>().ToList().Select(Map);
		}
    }
}
