/*
 * Loads all enemy text rows and copies the id, the enemy id, the text type and each language
 * column into the business EnemyText type.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using VELTEVEX.Business;

namespace VELTEVEX.Models
{
    public static class EnemyTextDao
    {
        /// <summary>
        /// String references are copied with no fallback, so a null language column stays null in
        /// the result.
        /// </summary>
        static EnemyText Map (Models.DB.EnemyText enemyText)
        {
            return new EnemyText () {
                EnemyTextId = enemyText.EnemyTextId,
                EnemyId = enemyText.EnemyId,
                EnemyTextType = enemyText.EnemyTextType,
                TextEN = enemyText.TextEN,
                TextZHTW = enemyText.TextZHTW,
                TextZHCN = enemyText.TextZHCN,
                TextFR = enemyText.TextFR,
                TextPTBR = enemyText.TextPTBR,
                TextJP = enemyText.TextJP,
                TextKR = enemyText.TextKR,
            };
        }

        public static IEnumerable<EnemyText> GetAll ()
        {
            // Each call reads the whole table again.
            return IDataAccessObjectExtensionMethods.Connection.Table<Models.DB.EnemyText> ().ToList ().Select (Map);
        }
    }
}
