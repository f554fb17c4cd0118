/*
 * Reads the retry config table and copies each row's RetryCount and GemCost into a RetryConfig.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class RetryConfigDao
    {
		static RetryConfig Map(DB.RetryConfig retryConfig) {
			return new RetryConfig {
				RetryCount = retryConfig.RetryCount, GemCost = retryConfig.GemCost
			};
		}

		public static IEnumerable<RetryConfig> GetAll()
		{
			// ToList fetches every row at once, and Select then maps them lazily.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.RetryConfig>().ToList().Select(Map);
		}
    }
}
