/*
 * Loads the whole achievement table through the static Connection on
 * IDataAccessObjectExtensionMethods and turns each row into a business Achievement.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class AchievementDao
    {
        /// <summary>
        /// Copies the six columns one to one, with no checks or conversion.
        /// </summary>
        private static VELTEVEX.Business.Achievement Map(VELTEVEX.Models.DB.Achievement achievement)
        {
            return new VELTEVEX.Business.Achievement
            {
                AchievementId = achievement.AchievementId,
                AchievementType = achievement.AchievementType,
                Amount = achievement.Amount,
                RewardCurrencyType = achievement.RewardCurrencyType,
                RewardCurrencyAmount = achievement.RewardCurrencyAmount,
                Icon = achievement.Icon
            };
        }

        public static IEnumerable<VELTEVEX.Business.Achievement> GetAll()
        {
            // ToList runs the query at once, but Select is deferred, so Map runs again each time
            // the result is enumerated.
            return IDataAccessObjectExtensionMethods.Connection.Table<VELTEVEX.Models.DB.Achievement>().ToList().Select(Map);
        }
    }
}
