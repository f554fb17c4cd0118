/*
 * Reads the map table and copies each row's ids, MapType, boss enemy, reward tower, image, group
 * and level into a business Map object.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class MapDao
    {
		static Map Map(DB.Map map) {
			return new Map {
				MapId = map.MapId, UnlockMapId = map.UnlockMapId, MapType = map.MapType, BossEnemyId = map.BossEnemyId, RewardTowerId = map.RewardTowerId, MapImage = map.MapImage, MapGroupId = map.MapGroupId, MapLevel = map.MapLevel
			};
		}

		public static IEnumerable<Map> GetAll()
		{
			// Select(Map) passes the converter method, while the return type and the new
			// expression name the business Map type.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.Map>().ToList().Select(Map);
		}
    }
}
