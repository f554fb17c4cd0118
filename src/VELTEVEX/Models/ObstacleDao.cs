/*
 * Reads the obstacle table and turns each row's ObstacleId, Slot and Health into an Obstacle
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;
using Melsatra.Data;

namespace VELTEVEX.Models
{
    public static class ObstacleDao
    {
		static Obstacle Map(DB.Obstacle obstacle) {
			return new Obstacle {
				ObstacleId = obstacle.ObstacleId, Slot = obstacle.Slot, Health = obstacle.Health
			};
		}

		public static IEnumerable<Obstacle> GetAll()
		{
			// Rows are fetched once per call, and mapping runs lazily when the result is
			// enumerated.
			return IDataAccessObjectExtensionMethods.Connection.Table<DB.Obstacle>().ToList().Select(Map);
		}
    }
}
