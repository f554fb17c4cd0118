/*
 * Creates the game's per-user SQLite tables on a database upgrade, using one transaction on the
 * Connection inherited from the base service.
 */
using System;
using System.Collections.Generic;
using SQLite4Unity3d;
using Melsatra;
using Melsatra.Data;
using UnityEngine;

using VELTEVEX.Models.DB;

namespace Melsatra.Data
{
    public class MTDSQLiteDatabaseService : SQLiteDatabaseService
    {
        public MTDSQLiteDatabaseService() : base()
        {
        }

        /// <summary>
        /// Runs all fourteen CreateTable calls in one transaction. Either every table is committed,
        /// or on any exception the message is logged and the whole batch is rolled back. The
        /// exception is not rethrown, so callers see no failure.
        /// </summary>
        public override void Upgrade(IList<int> previousVersion)
        {
            Connection.BeginTransaction();
            try
            {
                Connection.CreateTable<UserAchievement>();
                Connection.CreateTable<UserBonus>();
                Connection.CreateTable<UserData>();
                Connection.CreateTable<UserEnemy>();
                Connection.CreateTable<UserMap>();
                Connection.CreateTable<UserObstacle>();
                Connection.CreateTable<UserPlayerSkill>();
                Connection.CreateTable<UserStats>();
                Connection.CreateTable<UserStoreProductBundle>();
                Connection.CreateTable<UserTower>();
                Connection.CreateTable<UserTowerSlot>();
                Connection.CreateTable<UserTutorial>();
                Connection.CreateTable<UserWave>();
                Connection.CreateTable<UserEvent>();

                Connection.Commit();
            }
            catch (Exception ex)
            {
                Debug.LogError("Database Upgrade error: " + ex.Message);
                Connection.Rollback();
            }
        }
    }
}
