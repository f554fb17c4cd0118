/*
 * Reads the rank config table and copies each row's RankId, Mode, Ranking, ScoreMin and
 * RewardPowerStone into RankConfig objects.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class RankConfigDao
    {
		static RankConfig Map(DB.RankConfig rankConfig) {
			return new RankConfig {
				RankId = rankConfig.RankId, Mode = rankConfig.Mode, Ranking = rankConfig.Ranking, ScoreMin = rankConfig.ScoreMin, RewardPowerStone = rankConfig.RewardPowerStone
			};
		}

		public static IEnumerable<RankConfig> GetAll()
		{
			// Rows come back in query order; nothing sorts them by ScoreMin.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.RankConfig>().ToList().Select(Map);
		}
    }
}
