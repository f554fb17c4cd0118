/*
 * Reads the initial config table and copies each row's starting coin, gem and orb amounts into
 * InitialConfig objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class InitialConfigDao
    {
		static InitialConfig Map(DB.InitialConfig initialConfig) {
			return new InitialConfig {
				InitialCoin = initialConfig.InitialCoin, InitialGem = initialConfig.InitialGem, InitialOrb = initialConfig.InitialOrb
			};
		}

		public static IEnumerable<InitialConfig> GetAll()
		{
			// Every row is returned; nothing here limits the table to a single entry.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.InitialConfig>().ToList().Select(Map);
		}
    }
}
