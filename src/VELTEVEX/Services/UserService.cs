/*
 * Holds the player's game state and the static game tables behind one service. Each table or user
 * record is read from its DAO on first access through a lazy property, cached in a field and, for
 * user records, linked to its config row. PreloadAsync touches every property marked [Preload] by
 * reflection, so loading can be spread over frames with a progress value. The Init methods create
 * user rows for config rows that have none, and gameplay methods for waves, currencies, towers,
 * gacha, skills, bundles and tutorials change the cached objects and write each change back with
 * the matching DAO Save. CommitUnitOfWork and CommitDatabase flush pending writes at key points,
 * and UpdateGameProgress advances the free-retry and bundle timers from the game loop.
 */
using Melsatra;
using VELTEVEX.Models;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Helpers;
using Melsatra.AdsService;
using Melsatra.Data;
using SQLite4Unity3d;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace VELTEVEX.Services
{
	public class UserService : IUserService
	{
		/// <summary>
		/// Each lock object guards one group of changes: achievements, bonuses, database commits,
		/// stats, currency, game action, NPCs, skills, towers, tutorials and waves. The locks are
		/// independent, so holding one never blocks callers of another group.
		/// </summary>
		private object _achievementLock = new object();
		/// <summary>
		/// Backing fields for the lazy properties below. A null field means the table has not been
		/// loaded yet, and the first read of the property fills it.
		/// </summary>
		private List<Achievement> _AchievementList;
		private List<UserAchievement> _UserAchievementList;
		private object _bonusLock = new object();
		private List<UserBonus> _UserBonusList;
		private object _dbLock = new object();
		private TapjoyService _TapjoyService;
		private IAdsService _AdsService;
		private SocialService _SocialService;
		private SoundManager _SoundManager;
		private ServerEventService _serverEventService;
		private IUnitOfWork _UnitOfWork;
		private SQLiteConnection _Connection;
		/// <summary>
		/// Properties carrying [Preload], found once by reflection and reused by PreloadAsync.
		/// </summary>
		private List<PropertyInfo> _PreloadPropertyList;
		private object _statsLock = new object();
		private UserStats _UserStats;
		private object _currencyLock = new object();
		private object _gameActionLock = new object();
		private UserData _UserData;
		private Dictionary<string, GeneralConfig> _GeneralConfigDict;
		private InitialConfig _InitialConfig;
		private Dictionary<int, Enemy> _EnemyDict;
		private ObservableDictionary<int, UserEnemy> _UserEnemyDict;
		/// <summary>
		/// Scratch list rebuilt on every GetPrevEnemy or GetNextEnemy call; the shown code reads it
		/// nowhere else.
		/// </summary>
		private List<UserEnemy> _unlockedEnemyList;
		private List<EnemySkill> _EnemySkillList;
		private Dictionary<int, Business.Event> _eventDictionary;
		private Dictionary<int, Dictionary<int, UltraEnemyRate>> _rateTypeToMapIdDictionary;
		private Dictionary<int, UserEvent> _userEventDictionary;
		/// <summary>
		/// Language code that selects the text column in every text lookup; InitLanguage replaces
		/// this default from PlayerPrefs or the system language.
		/// </summary>
		private string _CurrentLanguage = "EN";
		private List<TowerText> _TowerTextList;
		/// <summary>
		/// This field and _enemyText, _otherText and _scheduleNotification hold only the last row
		/// found by their lookup method.
		/// </summary>
		private TowerText _towerText;
		private List<EnemyText> _EnemyTextList;
		private EnemyText _enemyText;
		private Dictionary<string, UIText> _UITextDict;
		private List<OtherText> _OtherTextList;
		private OtherText _otherText;
		private List<ScheduleNotification> _ScheduleNotificationList;
		private ScheduleNotification _scheduleNotification;
		private List<Map> _MapList;
		/// <summary>
		/// Filled by InitUserMap rather than by a DAO, so it stays empty until that method has run.
		/// </summary>
		private Dictionary<int, MapGroup> _mapGroupDictionary;
		private List<UserMap> _UserMapList;
		private List<Obstacle> _ObstacleList;
		private List<UserObstacle> _UserObstacleList;
		private Dictionary<string, List<RankConfig>> _rankConfigDictionary;
		private List<Bonus> _BonusList;
		private UserBonusman _UserBonusman;
		/// <summary>
		/// Id of the bonus the Bonusman offered last; the next draw excludes it, so the same bonus
		/// is never offered twice in a row.
		/// </summary>
		private int _lastBonusId;
		private object _npcLock = new object();
		private List<SalesmanOffer> _SalesmanOfferList;
		private UserSalesman _UserSalesman;
		private List<PlayerSkill> _PlayerSkillList;
		private List<PlayerSkillUpgrade> _PlayerSkillUpgradeList;
		/// <summary>
		/// Damage per level and per ice skill level; the FinalAttackDamageDictionary getter fills
		/// both dictionaries in the same pass.
		/// </summary>
		private Dictionary<int, long> _finalAttackDamageDictionary;
		private Dictionary<int, long> _iceFinalAttackDamageDictionary;
		private List<UserPlayerSkill> _UserPlayerSkillList;
		private object _playerSkillLock = new object();
		private List<StoreProduct> _StoreProductList;
		private List<StoreProductBundle> _StoreProductBundleList;
		private List<UserStoreProductBundle> _UserStoreProductBundleList;
		/// <summary>
		/// The one bundle whose countdown UpdateStoreProductBundleRemainTime ticks. The
		/// GetAvailable methods set it and CheatNextStarterBundle clears it.
		/// </summary>
		private UserStoreProductBundle _activeUserStoreProductBundle;
		private List<TowerSlot> _TowerSlotList;
		private List<UserTowerSlot> _UserTowerSlotList;
		private Dictionary<int, Tower> _TowerDict;
		private List<TowerUpgrade> _TowerUpgradeList;
		private Dictionary<int, TowerSkill> _TowerSkillDict;
		private List<TowerGachaLevel> _TowerGachaLevelList;
		private ObservableDictionary<int, UserTower> _UserTowerDict;
		/// <summary>
		/// Scratch list rebuilt on every GetPrevTower or GetNextTower call.
		/// </summary>
		private List<UserTower> _unlockedUserTowerList;
		private object _towerLock = new object();
		private List<TowerGachaSequence> _TowerGachaSequenceList;
		/// <summary>
		/// Highest TowerUpgrade level per growth type, filled on demand by GetMaxLevelByGrowthType.
		/// </summary>
		private Dictionary<string, int> _growthTypeMaxLevelDictionary;
		private Dictionary<string, UserTutorial> _UserTutorialDict;
		private object _tutorialLock = new object();
		/// <summary>
		/// Set once the UpgradeSkill tutorials have been forced to finished. It is not stored, so
		/// the work is done at most once per service instance.
		/// </summary>
		private bool _finishUpgradeSkillTutorial;
		private object gameProgressLock = new object();
		/// <summary>
		/// Running sum of the deltas passed to UpdateGameProgress; the free-retry and bundle timers
		/// compare their LastUpdateTime against it.
		/// </summary>
		private float _currentGameTime;
		private List<WaveConfig> _WaveConfigList;
		private List<RetryConfig> _RetryConfigList;
		private Dictionary<string, List<EnemyWave>> _enemyWaveDictionary;
		private List<UserWave> _UserWaveList;
		private object _waveLock = new object();
		/// <summary>
		/// Debug switches changed only by the Toggle methods near the end of the class; none is
		/// saved to the database.
		/// </summary>
		private bool _CheatForceBonusman;
		private bool _CheatForceSalesman;
		private bool _CheatForceSalemanBundle;
		private bool _CheatForceKnomes;
		/// <summary>
		/// Waves added per completed wave; CompleteWave uses it both to advance and to test for the
		/// map's last wave.
		/// </summary>
		private int _CheatWaveIncrement = 1;
		private bool _CheatBuyIAP;

		/// <summary>
		/// Does no work: every dependency and table is pulled in lazily by the properties below.
		/// </summary>
		public UserService ()
		{
		}
		
		// AchievementList
		[Preload]
		public List<Achievement> AchievementList {
			get {
				// The DAO is queried only on the first read. Rows created later appear in the list
				// only because the Init methods add them to it as well.
				if (_AchievementList == null) {
					_AchievementList = AchievementDao.GetAll().ToList();
				}
				return _AchievementList;
			}
		}

		/// <summary>
		/// Linear search that returns null for an unknown id. An unlinked user row is then skipped
		/// by the Achievement != null filters below.
		/// </summary>
		public Achievement GetAchievement(int achievementId) {
			return AchievementList.FirstOrDefault(x => x.AchievementId == achievementId);
		}
		
		// UserAchievementList
		[Preload]
		public List<UserAchievement> UserAchievementList {
			get {
				if (_UserAchievementList == null) {
					_UserAchievementList = UserAchievementDao.GetAll().ToList();
					// Links each progress row to its config row, so later code can compare Amount
					// with Achievement.Amount without another lookup.
					foreach (UserAchievement userAchievement in _UserAchievementList) {
						userAchievement.Achievement = GetAchievement(userAchievement.AchievementId);
					}
				}
				return _UserAchievementList;
			}
		}

		/// <summary>
		/// Creates a zero-progress row only for achievements that have none, so existing progress
		/// is kept and new config rows get a matching user row.
		/// </summary>
		public void InitUserAchievement() {
			foreach (Achievement achievement in AchievementList) {
				if(!UserAchievementList.Any(x => x.AchievementId == achievement.AchievementId)) {
					UserAchievement userAchievement = new UserAchievement() { AchievementId = achievement.AchievementId, Amount = 0 };
					UserAchievementDao.Create(userAchievement);
					UserAchievementList.Add(userAchievement);
					userAchievement.Achievement = GetAchievement(userAchievement.AchievementId);
				}
			}
		}

		/// <summary>
		/// Adds the amount to every unfinished achievement of the type and clamps it at the target.
		/// For a target of 10, a row at 8 given 5 ends at 10. Rows already at or above the target
		/// are left alone, so extra calls change nothing.
		/// </summary>
		public void UpdateAchievementAmount(string achievementType, long amount = 1) {
			lock (_achievementLock) {
				foreach (UserAchievement userAchievement in UserAchievementList.Where(x => x.Achievement != null)) {
					if (userAchievement.Achievement.AchievementType == achievementType && userAchievement.Amount < userAchievement.Achievement.Amount) {
						userAchievement.Amount += amount;
						if (userAchievement.Amount > userAchievement.Achievement.Amount) {
							userAchievement.Amount = userAchievement.Achievement.Amount;
						}
						UserAchievementDao.Save(userAchievement);
						// The reward flag is recomputed only when this call brings a row exactly
						// to its target.
						if (userAchievement.Amount == userAchievement.Achievement.Amount) {
							UpdateHasAchievementReward();
						}
					}
				}
			}
		}

		/// <summary>
		/// Requires the row's Achievement to be linked, as the list getter and InitUserAchievement
		/// do.
		/// </summary>
		public bool CanCollectUserAchievementReward(UserAchievement userAchievement) {
			return userAchievement.Amount >= userAchievement.Achievement.Amount;
		}

		/// <summary>
		/// Setting Amount back to 0 marks the reward as taken and restarts progress toward the same
		/// target; the global reward flag is then recomputed.
		/// </summary>
		public void CollectUserAchievementReward(UserAchievement userAchievement) {
			lock (_achievementLock) {
				userAchievement.Amount = 0;
				UserAchievementDao.Save(userAchievement);
				UpdateHasAchievementReward();
			}
		}

		/// <summary>
		/// True while any linked achievement has reached its target; InitUserData computes the same
		/// value at start-up.
		/// </summary>
		public void UpdateHasAchievementReward() {
			UserData.HasAchievementReward = UserAchievementList.Any(x => x.Achievement != null && x.Amount >= x.Achievement.Amount);
		}
		
		/// <summary>
		/// Cached total of the DamageBuff rows, added straight to the tower attack multiplier.
		/// InitUserBonus, AddUserBonus, RemoveUserBonus and Retry keep it in step.
		/// </summary>
		public float UserBonusDamage { get; set; }

		/// <summary>
		/// Cached total of the EarnCoinBuff rows, used as the extra coin factor in EnemyEarnCoin.
		/// </summary>
		public float UserBonusEarnCoin { get; set; }

		// Bonus
		[Preload]
		public List<UserBonus> UserBonusList {
			get {
				if (_UserBonusList == null) {
					_UserBonusList = UserBonusDao.GetAll().ToList();
				}
				return _UserBonusList;
			}
		}

		/// <summary>
		/// Returns the first row of the type, or null when none has been created yet.
		/// </summary>
		public UserBonus GetUserBonus(string bonusType) {
			return UserBonusList.FirstOrDefault(x => x.BonusType == bonusType);
		}

		/// <summary>
		/// Ensures one DamageBuff and one EarnCoinBuff row exist, then seeds the cached totals from
		/// them. A buff still running when the game closed therefore applies again after a restart.
		/// </summary>
		public void InitUserBonus() {
			UserBonus damageBuff = GetUserBonus("DamageBuff");
			if (damageBuff == null) {
				damageBuff = new UserBonus() { BonusType = "DamageBuff", Amount = 0, RemainWave = 0 };
				UserBonusDao.Create(damageBuff);
				UserBonusList.Add(damageBuff);
			}
			UserBonusDamage = damageBuff.Amount;

			UserBonus earnCoinBuff = GetUserBonus("EarnCoinBuff");
			if (earnCoinBuff == null) {
				earnCoinBuff = new UserBonus() { BonusType = "EarnCoinBuff", Amount = 0, RemainWave = 0 };
				UserBonusDao.Create(earnCoinBuff);
				UserBonusList.Add(earnCoinBuff);
			}
			UserBonusEarnCoin = earnCoinBuff.Amount;
		}
		
		/// <summary>
		/// Replaces the bonus rather than stacking it: Amount becomes BaseAmount and RemainWave
		/// becomes WaveCount. A bonus type with no user row is ignored, and only the two buff types
		/// refresh a cached total.
		/// </summary>
		public void AddUserBonus(Business.Bonus bonus) {
			lock (_bonusLock) {
				UserBonus userBonus = UserBonusList.FirstOrDefault(x => x.BonusType == bonus.BonusType);
				if (userBonus != null) {
					userBonus.Amount = bonus.BaseAmount;
					userBonus.RemainWave = bonus.WaveCount;
					switch (bonus.BonusType) {
					case "DamageBuff":
						UserBonusDamage = GetUserBonusAmount("DamageBuff");
						break;
					case "EarnCoinBuff":
						UserBonusEarnCoin = GetUserBonusAmount("EarnCoinBuff");
						break;
					}
					UserBonusDao.Save(userBonus);
				}
			}
		}
		
		/// <summary>
		/// Zeroes the amount and the wave count, then refreshes the cached total for the row's
		/// type. LoseWave calls it for every row, and CompleteWave calls it when a row's count
		/// reaches 0.
		/// </summary>
		public void RemoveUserBonus(UserBonus userBonus) {
			lock (_bonusLock) {
				userBonus.RemainWave = 0;
				userBonus.Amount = 0;
				UserBonusDao.Save(userBonus);
				switch (userBonus.BonusType) {
				case "DamageBuff":
					UserBonusDamage = GetUserBonusAmount("DamageBuff");
					break;
				case "EarnCoinBuff":
					UserBonusEarnCoin = GetUserBonusAmount("EarnCoinBuff");
					break;
				}
			}
		}
		
		/// <summary>
		/// Sums all rows of the type. With the single row per type that InitUserBonus creates, this
		/// is that row's Amount.
		/// </summary>
		public float GetUserBonusAmount(string bonusType) {
			return UserBonusList.Where(x => x.BonusType == bonusType).Sum(x => x.Amount);
		}

		protected TapjoyService TapjoyService {
			// Each dependency is resolved from SC on first use and cached for later reads.
			get {
				if (_TapjoyService == null) {
					_TapjoyService = SC.Resolve<TapjoyService>();
				}
				return _TapjoyService;
			}
		}
		
		protected IAdsService AdsService {
			get {
				if (_AdsService == null) {
					_AdsService = SC.Resolve<IAdsService>();
				}
				return _AdsService;
			}
		}
		
		protected SocialService SocialService {
			get {
				if (_SocialService == null) {
					_SocialService = SC.Resolve<SocialService>();
				}
				return _SocialService;
			}
		}
		
		protected SoundManager SoundManager {
			get {
				if (_SoundManager == null) {
					_SoundManager = SC.Resolve<SoundManager>();
				}
				return _SoundManager;
			}
		}

		protected ServerEventService ServerEventService {
			get {
				// Uses TryResolve, so the field may stay null; a null result is tried again on
				// every access.
				if (_serverEventService == null) {
					SC.TryResolve<ServerEventService>(out _serverEventService);
				}
				return _serverEventService;
			}
		}
		
		protected IUnitOfWork UnitOfWork {
			get {
				if (_UnitOfWork == null) {
					_UnitOfWork = SC.Resolve<IUnitOfWork>();
				}
				return _UnitOfWork;
			}
		}

		protected SQLiteConnection Connection {
			get {
				// The connection is taken from MTDSQLiteDatabaseService once and reused until
				// ResetConnection clears it.
				if (_Connection == null) {
					_Connection = SC.Resolve<MTDSQLiteDatabaseService>().Connection;
				}
				return _Connection;
			}
		}

		/// <summary>
		/// Drops the cached connection, so the next access resolves it again.
		/// </summary>
		public void ResetConnection() {
			_Connection = null;
		}

		/// <summary>
		/// Opens a transaction when none is active, then commits the unit of work. Both steps run
		/// under _dbLock, so commits from several threads do not interleave.
		/// </summary>
		public void CommitUnitOfWork() {
			lock (_dbLock) {
				if (Connection != null && !Connection.IsInTransaction) {
					Connection.BeginTransaction();
				}
				UnitOfWork.Commit();
			}
		}

		/// <summary>
		/// Makes sure a transaction is open and commits it. On any exception the error is logged
		/// and the transaction rolled back. Callers run CommitUnitOfWork first and then this
		/// method.
		/// </summary>
		public void CommitDatabase() {
			lock (_dbLock) {
				try {
					if (Connection != null) {
						if (!Connection.IsInTransaction) {
							Connection.BeginTransaction();
						}
						Connection.Commit();
					}
				} catch (Exception ex) {
					Debug.LogError("DB exception: " + ex.Message);
					Connection.Rollback();
				}
			}
		}

		protected List<PropertyInfo> PreloadPropertyList {
			get {
				if(_PreloadPropertyList == null) {
					// Reflects over public and non-public instance properties, so protected and
					// private tables such as GeneralConfigDict and EnemyWaveDictionary are
					// preloaded too. Sorting by name fixes the order, and each getter loads what
					// it depends on itself.
					_PreloadPropertyList = this.GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
						.OrderBy(x => x.Name)
						.Where(x => x.GetCustomAttributes(true).Any(attribute => attribute is PreloadAttribute))
						.ToList();
				}
				return _PreloadPropertyList;
			}
		}

		/// <summary>
		/// Coroutine that invokes each [Preload] getter once and yields the fraction done so far.
		/// With four properties it yields 0, 0.25, 0.5 and 0.75 after the steps and then 1; with
		/// none it yields only 1.
		/// </summary>
		public IEnumerator PreloadAsync() {
			int total = PreloadPropertyList.Count;
			for(int i = 0; i < total; i++) {
				PropertyInfo property = PreloadPropertyList[i];
				// GetGetMethod(true) also returns non-public getters.
				MethodInfo getMethod = property.GetGetMethod(true);
				getMethod.Invoke(this, null);
				yield return (float)i / total;
			}
			yield return 1f;
		}

		/// <summary>
		/// One-time refund for a previous version with three parts that starts with 1.0 or 1.1.
		/// Three player skills go back to level 0 and the cost of every level bought is paid back.
		/// For a skill at level 2 whose rows cost 100 and 200 coins, refundCoin gains 300. The ref
		/// outputs are zeroed first; any other version leaves them unchanged.
		/// </summary>
		public void AppUpdateHandle(IList<int> previousVersion, ref long refundCoin, ref long refundGem) {
			if (previousVersion.Count == 3 && previousVersion[0] == 1 && previousVersion[1] <= 1) {
				refundCoin = 0L;
				refundGem = 0L;
				// Walks the upgrade rows from level 1 to the current level; a missing row, a zero
				// cost or an unknown currency type adds nothing.
				var playerSkill = GetUserPlayerSkill(PlayerSkillId.GemChanceBuff);
				if (playerSkill.Level > 0) {
					for (int i = 1; i <= playerSkill.Level; ++i) {
						var playerSkillUpgrade = GetPlayerSkillUpgrade(playerSkill.PlayerSkillId, i);
						if (playerSkillUpgrade != null && playerSkillUpgrade.UpgradeCurrencyAmount > 0) {
							switch (playerSkillUpgrade.UpgradeCurrencyType) {
							case "Coin":
								refundCoin += playerSkillUpgrade.UpgradeCurrencyAmount;
								break;
							case "Gem":
								refundGem += playerSkillUpgrade.UpgradeCurrencyAmount;
								break;
							}
						}
					}
					playerSkill.Level = 0;
					UserPlayerSkillDao.Save(playerSkill);
				}
				playerSkill = GetUserPlayerSkill(PlayerSkillId.TowerSpeedBuff);
				if (playerSkill.Level > 0) {
					for (int i = 1; i <= playerSkill.Level; ++i) {
						var playerSkillUpgrade = GetPlayerSkillUpgrade(playerSkill.PlayerSkillId, i);
						if (playerSkillUpgrade != null && playerSkillUpgrade.UpgradeCurrencyAmount > 0) {
							switch (playerSkillUpgrade.UpgradeCurrencyType) {
							case "Coin":
								refundCoin += playerSkillUpgrade.UpgradeCurrencyAmount;
								break;
							case "Gem":
								refundGem += playerSkillUpgrade.UpgradeCurrencyAmount;
								break;
							}
						}
					}
					playerSkill.Level = 0;
					UserPlayerSkillDao.Save(playerSkill);
				}
				playerSkill = GetUserPlayerSkill(PlayerSkillId.GemTowerSpeedBuff);
				if (playerSkill.Level > 0) {
					for (int i = 1; i <= playerSkill.Level; ++i) {
						var playerSkillUpgrade = GetPlayerSkillUpgrade(playerSkill.PlayerSkillId, i);
						if (playerSkillUpgrade != null && playerSkillUpgrade.UpgradeCurrencyAmount > 0) {
							switch (playerSkillUpgrade.UpgradeCurrencyType) {
							case "Coin":
								refundCoin += playerSkillUpgrade.UpgradeCurrencyAmount;
								break;
							case "Gem":
								refundGem += playerSkillUpgrade.UpgradeCurrencyAmount;
								break;
							}
						}
					}
					playerSkill.Level = 0;
					UserPlayerSkillDao.Save(playerSkill);
				}

				// Paid once after all three skills, through the usual earn methods; a zero amount
				// adds nothing.
				EarnCoin(refundCoin);
				EarnGem(refundGem);
			}
		}

		// UserStats
		[Preload]
		public UserStats UserStats {
			get {
				// Single-row table: the first row is used, and a row with every counter at zero is
				// created on first launch.
				if (_UserStats == null) {
					_UserStats = UserStatsDao.GetAll().ToList().FirstOrDefault();
					if (_UserStats == null) {
						_UserStats = new UserStats() { UsedCheat = false, RetryCount = 0, OrbEarnCount = 0, OrbUseCount = 0, OrbGachaCount = 0, OrbGachaRareCount = 0, GemGachaEpicCount = 0, EnemyKillCount = 0, ShareFBCount = 0, EarnFBLoginGem = false , LogIapAB = false, SellerBundleShow = false };
						UserStatsDao.Create(_UserStats);
					}
				}
				return _UserStats;
			}
		}

		/// <summary>
		/// This and the other flag setters below write only when the flag first changes, so
		/// repeated calls do no database work.
		/// </summary>
		public void MarkUsedCheat() {
			if (!UserStats.UsedCheat) {
				UserStats.UsedCheat = true;
				UserStatsDao.Save(UserStats);
			}
		}

		public void EnableGameSpeed() {
			if (!UserStats.EnabledGameSpeed) {
				UserStats.EnabledGameSpeed = true;
				UserStatsDao.Save(UserStats);
			}
		}

		/// <summary>
		/// Adds the kills and saves at once; this total is the score that SubmitLeaderboardScore
		/// reports.
		/// </summary>
		public void UpdateEnemyKillCount(int count) {
			UserStats.EnemyKillCount += count;
			UserStatsDao.Save(UserStats);
		}

		public void EnableSellerBundleShow() {
			if (!UserStats.SellerBundleShow) {
				UserStats.SellerBundleShow = true;
				UserStatsDao.Save(UserStats);
			}
		}

		public void UpdateFBLogin()
		{
			if (!UserStats.EarnFBLoginGem) {
				UserStats.EarnFBLoginGem = true;
				UserStatsDao.Save(UserStats);
			}
		}

		/// <summary>
		/// Offered only until UpdateFBLogin has set EarnFBLoginGem.
		/// </summary>
		public bool CanShowFBLoginInWhatsnew()
		{
			return !UserStats.EarnFBLoginGem;
		}

		/// <summary>
		/// Central analytics hook. Names for wave results, video retries, video bonuses and logins
		/// are sent to TapjoyService only while UsedCheat is false. The gacha names only increment
		/// counters and send nothing. Stats are saved after every call, even for names the switch
		/// does not know.
		/// </summary>
		public void TapjoyTrackEvent(string tapjoyEvent, int value = 1, int value2 = 0, string type = "") {
			lock (_statsLock) {
				switch (tapjoyEvent) {
				case "HighestWaveCompleted_":
					if (!UserStats.UsedCheat) {
						TapjoyService.TrackEvent("HighestWaveCompleted_", value, value2);
					}
					break;
				case "LoseWave_":
					if (!UserStats.UsedCheat) {
						TapjoyService.TrackEvent("LoseWave_", value, value2);
					}
					break;
				case "RetryWave_":
					if (!UserStats.UsedCheat) {
						TapjoyService.TrackEvent("RetryWave_", value, value2);
					}
					break;
				case "OrbGachaCount_":
					// These counters feed GachaTowerPiece: OrbGachaCount selects the scripted
					// TowerGachaSequence row, and the counts are compared with the GeneralConfig
					// unique-count limits.
					UserStats.OrbGachaCount += value;
					break;
				case "OrbGachaRareCount_":
					UserStats.OrbGachaRareCount += value;
					break;
				case "GemGachaEpicCount_":
					UserStats.GemGachaEpicCount += value;
					break;
				case "VideoRetryPlay_":
				case "VideoRetryShow_":
					if (!UserStats.UsedCheat) {
						TapjoyService.TrackEvent(tapjoyEvent, value, value2);
					}
					break;
				case "VideoBonusPlay_":
				case "VideoBonusShow_":
					if (!UserStats.UsedCheat) {
						// The bonus type is appended to the event name, so each bonus type is
						// counted as its own event.
						string param = string.Format("{0}{1}", tapjoyEvent, type);
						TapjoyService.TrackEvent(param);
					}
					break;
				case "FacebookLogin_Success":
				case "FacebookLogin_Fail":
					if (!UserStats.UsedCheat) {
						TapjoyService.TrackEventDetail(null, tapjoyEvent, type, 1);
					}
					break;
				}
				UserStatsDao.Save(UserStats);
			}
		}

		//Tapjoy IAB test
		public void LogBundle(int storeProductId) {
			// Logs bundle analytics only when bundle logging is on and no cheat was used. The
			// detail strings record purchase states as letter and digit pairs, starting with A for
			// bundle 301 and B for EnabledGameSpeed.
			if (!Common.CanLogIapBundle() || UserStats.UsedCheat) {
				return;
			}

			string eventName = TapjoyEvent.GetIapBundleEventName(storeProductId);

			// Looked up for every product; the else branch reads starterBundle.Purchased directly,
			// so bundle 301 must exist there.
			UserStoreProductBundle starterBundle = GetUserStoreProductBundle(301);
			// For 301 and 304 the plain event fires only when its condition holds: 301 bought, or
			// game speed on. The combined IapPack_AB record is sent once, guarded by LogIapAB,
			// after 301 is bought or has run out and either the seller bundle was shown or game
			// speed is on.
			if (storeProductId == 301 || storeProductId == 304) {
				if ((storeProductId == 301 && starterBundle.Purchased) || (storeProductId == 304 && UserStats.EnabledGameSpeed)) {
					TapjoyService.TrackEvent(eventName);
				}

				if (!UserStats.LogIapAB && starterBundle != null) {
					if (starterBundle.Purchased || starterBundle.RemainTime <= 0) {
						if (UserStats.SellerBundleShow || UserStats.EnabledGameSpeed) {
							UserStats.LogIapAB = true;
							UserStatsDao.Save(UserStats);
							string param = string.Format("A{0}B{1}", starterBundle.Purchased ? 1 : 0, UserStats.EnabledGameSpeed ? 1 : 0);
							TapjoyService.TrackEventDetail(null, "IapPack_AB", param, 1);
						}
					}
				}
			} else {
				string param = string.Format("A{0}B{1}", starterBundle.Purchased ? 1 : 0, UserStats.EnabledGameSpeed ? 1 : 0);
				UserStoreProductBundle ultraBundle = GetUserStoreProductBundle(storeProductId);

				// Other bundles extend the A/B prefix with related bundles: D for 305, E for 306,
				// C for 302 and F for 303 itself. For 302 and 303 the choice between D and E
				// follows whether 301 was bought, and otherwise whether game speed is on. For 303
				// with 301 and 302 bought, speed off and 303 unbought, the string reads A1B0C1F0.
				if (storeProductId == 305) {
					param = string.Format("{0}D{1}", param, ultraBundle.Purchased ? 1 : 0);
					TapjoyService.TrackEventDetail(null, eventName, param, 1);
				} else if (storeProductId == 306) {
					param = string.Format("{0}E{1}", param, ultraBundle.Purchased ? 1 : 0);
					TapjoyService.TrackEventDetail(null, eventName, param, 1);
				} else if (storeProductId == 302) {
					if (starterBundle.Purchased) {
						param = string.Format("{0}C{1}", param, ultraBundle.Purchased ? 1 : 0);
					} else if (UserStats.EnabledGameSpeed) {
						UserStoreProductBundle bundle305 = GetUserStoreProductBundle(305);
						param = string.Format("{0}D{1}C{2}", param, bundle305.Purchased ? 1 : 0, ultraBundle.Purchased ? 1 : 0);
					} else {
						UserStoreProductBundle bundle306 = GetUserStoreProductBundle(306);
						param = string.Format("{0}E{1}C{2}", param, bundle306.Purchased ? 1 : 0, ultraBundle.Purchased ? 1 : 0);
					}
					TapjoyService.TrackEventDetail(null, eventName, param, 1);
				} else if (storeProductId == 303) {
					UserStoreProductBundle bundle302 = GetUserStoreProductBundle(302);
					string exParam = string.Format("C{0}F{1}", bundle302.Purchased ? 1 : 0, ultraBundle.Purchased ? 1 : 0);

					if (starterBundle.Purchased) {
						param = string.Format("{0}{1}", param, exParam);
					} else if (UserStats.EnabledGameSpeed) {
						UserStoreProductBundle bundle305 = GetUserStoreProductBundle(305);
						param = string.Format("{0}D{1}{2}", param, bundle305.Purchased ? 1 : 0, exParam);
					} else {
						UserStoreProductBundle bundle306 = GetUserStoreProductBundle(306);
						param = string.Format("{0}E{1}{2}", param, bundle306.Purchased ? 1 : 0, exParam);
					}

					TapjoyService.TrackEventDetail(null, eventName, param, 1);
				}
			}
		}

		// UserData
		[Preload]
		public UserData UserData {
			get {
				// Single-row table, created on first launch from InitialConfig. A stored state of
				// WaveActive or waiting-for-NPC is turned back to waiting-for-start in memory, so
				// a session never resumes mid-wave. That change is written only by a later Save.
				if (_UserData == null) {
					_UserData = UserDataDao.GetAll().ToList().FirstOrDefault();
					if (_UserData == null) {
						_UserData = new UserData() { CurrentMapId = 1, UserCoin = InitialConfig.InitialCoin, UserGem = InitialConfig.InitialGem, UserOrb = InitialConfig.InitialOrb, CurrentWave = 1, Inited = false, GameTime = 0, ActionType = VELTEVEX.Business.UserData.ActionWaitForStart, RetryCount = 0, FreeRetryRemainTime = 0 };
						UserDataDao.Create(_UserData);
					} else if (_UserData.ActionType == "WaveActive" || _UserData.ActionType == VELTEVEX.Business.UserData.ActionWaitForNpc) {
						_UserData.ActionType = VELTEVEX.Business.UserData.ActionWaitForStart;
					}
				}
				return _UserData;
			}
		}

		/// <summary>
		/// First-launch setup, run once under the persisted Inited flag. It stamps launch time,
		/// sign-out time and version, sets default audio and notification preferences, enables
		/// bundle logging and sends IapPack_Start. Returns true only on that first call.
		/// </summary>
		public bool CheckFirstLaunch() {
			if (!UserData.Inited) {
				UserData.LaunchTime = DateTime.Now;
				UserData.SignOutTime = DateTime.Now;
				UserData.LaunchVersion = ApplicationDetails.CurrentDetails.ApplicationVersion;
				UserData.Inited = true;
				UserDataDao.Save(UserData);
				PlayerPrefs.SetFloat("music_volume", 1.0f);
				PlayerPrefs.SetFloat("sound_volume", 1.0f);
				PlayerPrefs.SetFloat("notification_enabled", 1.0f);
				Common.EnableLogIapBundle();
				TapjoyService.TrackEvent("IapPack_Start");
				PlayerPrefs.Save();
				return true;
			}
			return false;
		}

		/// <summary>
		/// True on the first share, when the day of the month differs from the last share, or when
		/// a full day has passed. The last test catches the same day number in a later month.
		/// </summary>
		public bool CanShareFBPost()
		{
			if (UserStats.ShareFBCount == 0)
			{
				return true;
			}
			if (DateTime.Now.Day != UserData.LastFBShare.Day)
			{
				//每天只能介紹一次
				return true;
			}
			if ((DateTime.Now - UserData.LastFBShare).Days >= 1)
			{
				//每24小時 -> 每天只能介紹一次
				return true;
			}
			return false;
		}

		/// <summary>
		/// The share count goes into UserStats and the time into UserData, which CanShareFBPost
		/// compares against.
		/// </summary>
		public void UpdateFBShare(int count)
		{
			UserStats.ShareFBCount += count;
			UserStatsDao.Save(UserStats);

			UserData.LastFBShare = DateTime.Now;
		}

		/// <summary>
		/// Sets the reward flag from the progress loaded at start-up; the UserAchievementList
		/// getter links the rows this test needs.
		/// </summary>
		public void InitUserData() {
			UserData.HasAchievementReward = UserAchievementList.Any(x => x.Achievement != null && x.Amount >= x.Achievement.Amount);
		}

		/// <summary>
		/// Stores the sign-out time and GameTime.CurrentGameTime; ResumeUpdateGameTime later ages
		/// the timers from a sign-out time.
		/// </summary>
		public void UpdateSignOutTime() {
			UserData.SignOutTime = DateTime.Now;
			UserData.GameTime = GameTime.CurrentGameTime;
			UserDataDao.Save(UserData);
		}

		/// <summary>
		/// Dispatches on the GeneralConfig currency keys. An unknown type is never affordable here
		/// and is ignored by SpendCurrency and EarnCurrency.
		/// </summary>
		public bool CanSpendCurrency(string currencyType, long amount) {
			switch (currencyType) {
			case GeneralConfig.Coin:
				return CanSpendCoin(amount);
			case GeneralConfig.Gem:
				return CanSpendGem(amount);
			case GeneralConfig.Orb:
				return CanSpendOrb(amount);
			case GeneralConfig.PowerStone:
				return CanSpendPowerStone(amount);
			}
			return false;
		}
		
		public void SpendCurrency(string currencyType, long amount) {
			switch (currencyType) {
			case GeneralConfig.Coin:
				SpendCoin(amount);
				break;
			case GeneralConfig.Gem:
				SpendGem(amount);
				break;
			case GeneralConfig.Orb:
				SpendOrb(amount);
				break;
			case GeneralConfig.PowerStone:
				SpendPowerStone(amount);
				break;
			}
		}
		
		public void EarnCurrency(string currencyType, long amount) {
			switch (currencyType) {
			case GeneralConfig.Coin:
				EarnCoin(amount);
				break;
			case GeneralConfig.Gem:
				EarnGem(amount);
				break;
			case GeneralConfig.Orb:
				EarnOrb(amount);
				break;
			case GeneralConfig.PowerStone:
				EarnPowerStone(amount);
				break;
			}
		}
		
		/// <summary>
		/// An amount equal to the balance is affordable, so the balance can reach exactly 0.
		/// </summary>
		public bool CanSpendCoin(long amount) {
			return UserData.UserCoin >= amount;
		}
		
		/// <summary>
		/// Does not check the balance itself; callers such as UpgradeTower call the matching
		/// CanSpend method first. Negative amounts are rejected with a warning, so a spend can
		/// never add currency and an earn can never remove it.
		/// </summary>
		public void SpendCoin(long amount) {
			lock (_currencyLock) {
				if (amount < 0) {
					Debug.LogWarning("spend coin negative amount: " + amount);
					return;
				}
				UserData.UserCoin -= amount;
				UserDataDao.Save(UserData);
			}
		}
		
		/// <summary>
		/// Every earn and spend changes the balance under _currencyLock and saves UserData at once.
		/// </summary>
		public void EarnCoin(long amount) {
			lock (_currencyLock) {
				if (amount < 0) {
					Debug.LogWarning("earn coin negative amount: " + amount);
					return;
				}
				UserData.UserCoin += amount;
				UserDataDao.Save(UserData);
			}
		}
		
		public bool CanSpendGem(long amount) {
			return UserData.UserGem >= amount;
		}
		
		public void SpendGem(long amount) {
			lock (_currencyLock) {
				if (amount < 0) {
					Debug.LogWarning("spend gem negative amount: " + amount);
					return;
				}
				UserData.UserGem -= amount;
				UserDataDao.Save(UserData);
			}
		}
		
		public void EarnGem(long amount) {
			lock (_currencyLock) {
				if (amount < 0) {
					Debug.LogWarning("earn gem negative amount: " + amount);
					return;
				}
				UserData.UserGem += amount;
				UserDataDao.Save(UserData);
			}
		}
		
		public bool CanSpendOrb(long amount) {
			return UserData.UserOrb >= amount;
		}
		
		public void SpendOrb(long amount) {
			lock (_currencyLock) {
				if (amount < 0) {
					Debug.LogWarning("spend orb negative amount: " + amount);
					return;
				}
				UserData.UserOrb -= amount;
				UserDataDao.Save(UserData);
			}
		}
		
		public void EarnOrb(long amount) {
			lock (_currencyLock) {
				if (amount < 0) {
					Debug.LogWarning("earn orb negative amount: " + amount);
					return;
				}
				UserData.UserOrb += amount;
				UserDataDao.Save(UserData);
			}
		}
		
		public bool CanSpendPowerStone(long amount) {
			return UserData.UserPowerStone >= amount;
		}
		
		public void SpendPowerStone(long amount) {
			lock (_currencyLock) {
				if (amount < 0) {
					Debug.LogWarning("spend power stone negative amount: " + amount);
					return;
				}
				UserData.UserPowerStone -= amount;
				UserDataDao.Save(UserData);
			}
		}
		
		public void EarnPowerStone(long amount) {
			lock (_currencyLock) {
				if (amount < 0) {
					Debug.LogWarning("earn power stone negative amount: " + amount);
					return;
				}
				UserData.UserPowerStone += amount;
				UserDataDao.Save(UserData);
			}
		}

		/// <summary>
		/// Marks the wave lost, which also flushes to disk through UpdateGameAction, clears every
		/// active bonus and reports the map and wave.
		/// </summary>
		public void LoseWave() {
			UpdateGameAction("WaveLose");
			foreach(UserBonus userBonus in UserBonusList) {
				RemoveUserBonus(userBonus);
			}
			TapjoyTrackEvent("LoseWave_", UserData.CurrentMapId, UserData.CurrentWave);
		}

		//Retry
		public void Retry(int retryWave, bool waveBonus = false) {
			// All player skills go back to Idle first. Retrying the same wave only counts the
			// retry; moving to another wave resets the count and the hero and special collect
			// counts of every wave on the current map.
			TapjoyTrackEvent("RetryWave_", UserData.CurrentMapId, UserData.CurrentWave);
			foreach (UserPlayerSkill userPlayerSkill in UserPlayerSkillList) {
				userPlayerSkill.ActionType = VELTEVEX.Business.UserPlayerSkill.Idle;
			}
			// RetryCount drives GetCurrentRetryConfig: a second retry of wave 7 raises it from 1
			// to 2.
			if (UserData.CurrentWave == retryWave) {
				UserData.RetryCount++;
			} else {
				UserData.CurrentWave = retryWave;
				UserData.RetryCount = 0;
				foreach(UserWave userWave in UserWaveList.Where(x => x.MapId == UserData.CurrentMapId)) {
					userWave.HeroEnemyCollectCount = 0;
					userWave.SpecialEnemyCollectCount = 0;
					UserWaveDao.Save(userWave);
				}
			}

			// With waveBonus the DamageBuff row is overwritten with the RetryBonusAmount and
			// RetryBonusWaveCount configs, replacing any buff already running, before the game
			// returns to tower setup.
			if (waveBonus) {
				UserBonus userBonus = UserBonusList.FirstOrDefault(x => x.BonusType == "DamageBuff");
				if (userBonus != null) {
					userBonus.Amount = GetGeneralConfig("RetryBonusAmount");
					userBonus.RemainWave = (int)GetGeneralConfig("RetryBonusWaveCount");
					UserBonusDamage = GetUserBonusAmount("DamageBuff");
					UserBonusDao.Save(userBonus);
				}
			}

			UpdateGameAction(VELTEVEX.Business.UserData.ActionTowerSetup);
			UserDataDao.Save(UserData);
		}

		/// <summary>
		/// Restarts the free-retry timer at FreeRetryCooldown seconds; UpdateFreeRetryRemainTime
		/// and ResumeUpdateGameTime count it down.
		/// </summary>
		public void RefreshFreeRetryCooldown() {
			UserData.FreeRetryRemainTime = (int)GetGeneralConfig("FreeRetryCooldown");
			UserDataDao.Save(UserData);
		}
		
		public void IncrementInviteCount() {
			UserData.InviteRewardCount++;
			UserDataDao.Save(UserData);
		}

		// GameActionType
		public void UpdateGameAction(string actionType) {
			// The state change is made and saved under _gameActionLock. Entering WaveActive or
			// WaveLose also flushes the unit of work and the database, so progress is written out
			// at each wave start and loss.
			lock (_gameActionLock) {
				UserData.ActionType = actionType;
				UserDataDao.Save(UserData);
			}
			if (actionType == "WaveActive" || actionType == "WaveLose") {
				CommitUnitOfWork();
				CommitDatabase();
			}
		}



		// GeneralConfigDict
		[Preload]
		protected Dictionary<string, GeneralConfig> GeneralConfigDict {
			get {
				// Keyed by Key; ToDictionary throws if two rows share a key.
				if(_GeneralConfigDict == null) {
					_GeneralConfigDict = GeneralConfigDao.GetAll().ToDictionary(x => x.Key);
				}
				return _GeneralConfigDict;
			}
		}

		/// <summary>
		/// A missing key is logged and read as 0, so a missing row turns into a zero cost, amount
		/// or limit.
		/// </summary>
		public float GetGeneralConfig(string key) {
			if (GeneralConfigDict.ContainsKey(key)) {
				return GeneralConfigDict[key].Value;
			}
			Debug.Log("general config " + key + " not found!");
			return 0;
		}

		/// <summary>
		/// Power stone limits and costs come straight from GeneralConfig; GetUpgradePowerStoneCost
		/// and GetUserTowerBaseAttack combine them.
		/// </summary>
		public int GetPowerStoneMaxLevel() {
			return (int)GetGeneralConfig(GeneralConfig.PowerStoneMaxLevel);
		}

		public long GetPowerStoneInitCost() {
			return (long)GetGeneralConfig("PowerStoneInitialCost");
		}

		public long GetPowerStoneIncrementCost() {
			return (long)GetGeneralConfig("PowerStoneIncrementalCost");
		}

		public float GetPowerStoneMultiplier() {
			return GetGeneralConfig(GeneralConfig.PowerStoneMultiplier);
		}

		/// <summary>
		/// Random.Range with int bounds excludes the upper bound, hence the +1: with a min of 2 and
		/// a max of 4 the result is 2, 3 or 4. firstWave picks the plain limits, otherwise the Adv
		/// pair.
		/// </summary>
		public int GetRemoveTowerCount(bool firstWave) {
			if (firstWave) {
				return UnityEngine.Random.Range((int)GetGeneralConfig(GeneralConfig.RemoveTowerMin), (int)GetGeneralConfig(GeneralConfig.RemoveTowerMax) + 1);
			} else {
				return UnityEngine.Random.Range((int)GetGeneralConfig(GeneralConfig.RemoveTowerAdvMin), (int)GetGeneralConfig(GeneralConfig.RemoveTowerAdvMax) + 1);
			}
		}

		/// <summary>
		/// Reads the ratio under whatever key the caller passes; a missing key gives 0.
		/// </summary>
		public float GetSlotDamageRatio(string key) {
			return GetGeneralConfig(key);
		}

		// InitialConfig
		[Preload]
		public InitialConfig InitialConfig {
			get {
				// Uses First, so an empty InitialConfig table throws here; UserData creation and
				// the tutorial reset both read these values.
				if (_InitialConfig == null) {
					_InitialConfig = InitialConfigDao.GetAll().ToList().First();
				}
				return _InitialConfig;
			}
		}

		/// <summary>
		/// An Element map still waiting to start is restarted from wave 1 through SelectMap.
		/// Returns whether that happened.
		/// </summary>
		public bool ResetMapAtStart() {
			Map map = GetMap(UserData.CurrentMapId);
			if (map.MapType == Map.Element && UserData.ActionType == VELTEVEX.Business.UserData.ActionWaitForStart) {
				SelectMap(UserData.CurrentMapId);
				return true;
			}
			return false;
		}
		
		// EnemyDict
		[Preload]
		public Dictionary<int, Enemy> EnemyDict {
			get {
				// Enemy ids must be unique or ToDictionary throws. Skills are attached to each
				// enemy once, while the dictionary is first built.
				if(_EnemyDict == null) {
					_EnemyDict = EnemyDao.GetAll().ToDictionary(x => x.EnemyId);
					foreach(Enemy enemy in _EnemyDict.Values) {
						IEnumerable<EnemySkill> enemySkillList = GetEnemySkill(enemy.EnemyId);
						foreach(EnemySkill enemySkill in enemySkillList) {
							enemy.AddEnemySkill(enemySkill);
						}
					}
				}
				return _EnemyDict;
			}
		}

		public Enemy GetEnemy(int enemyId) {
			if (EnemyDict.ContainsKey(enemyId)) {
				return EnemyDict[enemyId];
			}
			return null;
		}
		
		// UserEnemyDict
		[Preload]
		public ObservableDictionary<int, UserEnemy> UserEnemyDict {
			get {
				if(_UserEnemyDict == null) {
					// The DAO rows are keyed by enemy id inside an ObservableDictionary, and each
					// row is linked to its Enemy.
					_UserEnemyDict = new ObservableDictionary<int, UserEnemy>(UserEnemyDao.GetAll().ToDictionary(x => x.EnemyId));
					foreach(UserEnemy userEnemy in _UserEnemyDict.Values) {
						userEnemy.Enemy = GetEnemy(userEnemy.EnemyId);
					}
				}
				return _UserEnemyDict;
			}
		}

		public UserEnemy GetUserEnemy(int enemyId) {
			if (UserEnemyDict.ContainsKey(enemyId)) {
				return UserEnemyDict[enemyId];
			}
			return null;
		}

		/// <summary>
		/// Adds a locked, not-new row for each enemy that lacks one. The row goes in through
		/// UserEnemyDict.Add, so the dictionary sees the addition.
		/// </summary>
		public void InitUserEnemy() {
			foreach(Enemy enemy in EnemyDict.Values) {
				UserEnemy userEnemy = GetUserEnemy(enemy.EnemyId);
				if(userEnemy == null) {
					userEnemy = new UserEnemy() { EnemyId = enemy.EnemyId, IsUnlocked = false, IsNew = false };
					UserEnemyDao.Create(userEnemy);
					UserEnemyDict.Add(enemy.EnemyId, userEnemy);
					userEnemy.Enemy = enemy;
				}
			}
		}

		/// <summary>
		/// Cycles through unlocked, non-static enemies sorted by Order and wraps at the start. With
		/// A, B and C unlocked, the previous of A is C and the previous of B is A. The argument
		/// must be one of those enemies.
		/// </summary>
		public UserEnemy GetPrevEnemy(UserEnemy userEnemy) {
			_unlockedEnemyList = UserEnemyDict.Values.Where(x => x.IsUnlocked && x.Enemy.EnemyType != Enemy.EnemyTypeStatic).OrderBy(x => x.Enemy.Order).ToList();
			if (userEnemy == _unlockedEnemyList.First()) {
				return _unlockedEnemyList.Last();
			}
			int index = _unlockedEnemyList.IndexOf(userEnemy);
			return _unlockedEnemyList[index - 1];
		}

		/// <summary>
		/// Same list, wrapping at the end: the next of C is A.
		/// </summary>
		public UserEnemy GetNextEnemy(UserEnemy userEnemy) {
			_unlockedEnemyList = UserEnemyDict.Values.Where(x => x.IsUnlocked && x.Enemy.EnemyType != Enemy.EnemyTypeStatic).OrderBy(x => x.Enemy.Order).ToList();
			if (userEnemy == _unlockedEnemyList.Last()) {
				return _unlockedEnemyList.First();
			}
			int index = _unlockedEnemyList.IndexOf(userEnemy);
			return _unlockedEnemyList[index + 1];
		}

		// UnlockUserEnemy: use when collect enemy
		public void UnlockUserEnemy(UserEnemy userEnemy) {
			// IsNew is set together with IsUnlocked only on the first unlock, so an enemy is
			// flagged new once; ReadUserEnemy clears the flag.
			if (!userEnemy.IsUnlocked) {
				userEnemy.IsNew = true;
				userEnemy.IsUnlocked = true;
				UserEnemyDao.Save(userEnemy);
			}
		}

		public void ReadUserEnemy(UserEnemy userEnemy) {
			if (userEnemy.IsNew) {
				userEnemy.IsNew = false;
				UserEnemyDao.Save(userEnemy);
			}
		}
		
		// EnemySkillList
		[Preload]
		public List<EnemySkill> EnemySkillList {
			get {
				if(_EnemySkillList == null) {
					_EnemySkillList = EnemySkillDao.GetAll().ToList();
				}
				return _EnemySkillList;
			}
		}

		// EnemyId
		public IEnumerable<EnemySkill> GetEnemySkill(int enemyId) {
			return EnemySkillList.Where(x => x.EnemyId == enemyId);
		}
	        
		/// <summary>
		/// True for the six enemy skill types that act on towers.
		/// </summary>
		public bool IsTargetEnemySkill(string enemySkillType) {
			return (enemySkillType == "FreezeTower"
				|| enemySkillType == "AOEFreezeTower"
				|| enemySkillType == "StunTower"
				|| enemySkillType == "AOEStunTower"
				|| enemySkillType == "SlowTower"
				|| enemySkillType == "SlowAllTower");
		}
		
		// KnomesEventDictionary
		[Preload]
		public Dictionary<int, Business.Event> EventDictionary {
			get {
				// Keyed by EventId; duplicate ids make ToDictionary throw.
				if (_eventDictionary == null) {
					_eventDictionary = EventDao.GetAll().ToDictionary(x => x.EventId);
				}
				return _eventDictionary;
			}
		}
		
		private Business.Event GetEvent(int eventId) {
			if (EventDictionary.ContainsKey(eventId)) {
				return EventDictionary[eventId];
			}
			return null;
		}
		
		/// <summary>
		/// Two-level lookup, rate type then map id; a later row with the same pair replaces an
		/// earlier one.
		/// </summary>
		[Preload]
		public Dictionary<int, Dictionary<int, UltraEnemyRate>> RateTypeToMapIdDictionary {
			get {
				if (_rateTypeToMapIdDictionary == null) {
					_rateTypeToMapIdDictionary = new Dictionary<int, Dictionary<int, UltraEnemyRate>>();
					var ultraEnemyRateList = UltraEnemyRateDao.GetAll();
					
					foreach(var ultraEnemyRate in ultraEnemyRateList) {
						if (!_rateTypeToMapIdDictionary.ContainsKey(ultraEnemyRate.RateType)) {
							_rateTypeToMapIdDictionary[ultraEnemyRate.RateType] = new Dictionary<int, UltraEnemyRate>();
						}
						_rateTypeToMapIdDictionary[ultraEnemyRate.RateType][ultraEnemyRate.MapId] = ultraEnemyRate;
					}
				}
				return _rateTypeToMapIdDictionary;
			}
		}
		
		/// <summary>
		/// A mapId of 0 means the current map. Returns null when either key is missing.
		/// </summary>
		public UltraEnemyRate GetUltraEnemyRate(int rateType, int mapId = 0) {
			if (mapId == 0) {
				mapId = UserData.CurrentMapId;
			}
			if (RateTypeToMapIdDictionary.ContainsKey(rateType)
				&& RateTypeToMapIdDictionary[rateType].ContainsKey(mapId)) {
				return RateTypeToMapIdDictionary[rateType][mapId];
			}
			return null;
		}
		
		/// <summary>
		/// Keyed by EventId, with each row linked to its Event; a duplicate EventId keeps the last
		/// row.
		/// </summary>
		[Preload]
		public Dictionary<int, UserEvent> UserEventDictionary {
			get {
				if (_userEventDictionary == null) {
					_userEventDictionary = new Dictionary<int, UserEvent>();
					IEnumerable<UserEvent> list = UserEventDao.GetAll();
					foreach (UserEvent userEvent in list) {
						_userEventDictionary[userEvent.EventId] = userEvent;
						_userEventDictionary[userEvent.EventId].Event = GetEvent(userEvent.EventId);
					}
				}
				return _userEventDictionary;
			}
		}
		
		public UserEvent GetUserEvent(int eventId) {
			if (UserEventDictionary.ContainsKey(eventId)) {
				return UserEventDictionary[eventId];
			}
			return null;
		}

		/// <summary>
		/// Creates an empty progress row for each event that has none.
		/// </summary>
		public void InitUserEvent() {
			foreach(var pair in EventDictionary) {
				UserEvent userEvent = GetUserEvent(pair.Key);
				if(userEvent == null) {
					Business.Event eventData = pair.Value;
					userEvent = new UserEvent();
					userEvent.EventId = eventData.EventId;
					userEvent.KnomesCaught = 0;
					userEvent.LastStartTime = 0;
					userEvent.UltraStoneEarn = 0;
					userEvent.Event = eventData;
					UserEventDao.Create(userEvent);
					UserEventDictionary[userEvent.EventId] = userEvent;
				}
			}
		}

		/// <summary>
		/// Returns the first event whose tower holds at least the ultra currency its next gacha
		/// level needs; 30 stones suffice for a level needing 30 pieces. Returns null when no tower
		/// qualifies or each tower is at its top level.
		/// </summary>
		public UserEvent GetCanSummonEventTower() {
			foreach (var pair in UserEventDictionary) {
				var towerId = pair.Value.Event.TowerId;
				var userTower = GetUserTower(towerId);
				if(userTower != null) {
					if(userTower.NextTowerGachaLevel != null && userTower.UltraCurrency >= userTower.NextTowerGachaLevel.PieceCount) {
						return pair.Value;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Looks the event up by id; an unknown id gives null, which the overload below ignores.
		/// </summary>
		public void UpdateUltraStoneAndCaught(int eventId, int stone, int caught) {
			UserEvent ue = GetUserEvent(eventId);
			UpdateUltraStoneAndCaught(ue, stone, caught);
		}

		/// <summary>
		/// Stones go both to the event total and to the tower's UltraCurrency, which
		/// GachaTowerPiece spends as the Stone currency. Only positive amounts count, and the event
		/// row is saved even when both amounts are zero.
		/// </summary>
		public void UpdateUltraStoneAndCaught(UserEvent ue, int stone, int caught) {
			if (ue != null) {
				if (stone > 0) {
					ue.UltraStoneEarn += stone;
					UserTower ut = GetUserTower(ue.Event.TowerId);
					if (ut != null) {
						ut.UltraCurrency += stone;
						UserTowerDao.Save(ut);
					}
				}
				if (caught > 0) {
					ue.KnomesCaught += caught;
				}
				UserEventDao.Save(ue);
			}
		}

		// Text
		public string CurrentLanguage {
			get {
				return _CurrentLanguage;
			}
			set {
				if (_CurrentLanguage == value) {
					return;
				}
				_CurrentLanguage = value;
			}
		}

		/// <summary>
		/// Uses the saved choice when there is one. Otherwise the system language is mapped to a
		/// code, defaulting to EN, and SetLanguage saves it, so later launches no longer follow the
		/// system language.
		/// </summary>
		public void InitLanguage() {
			if (!PlayerPrefs.HasKey("language")) {
				if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
					SetLanguage("zhTW");
				} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
					SetLanguage("zhCN");
				} else if (Application.systemLanguage == SystemLanguage.French) {
					SetLanguage("FR");
				} else if (Application.systemLanguage == SystemLanguage.Portuguese) {
					SetLanguage("PTBR");
				} else if (Application.systemLanguage == SystemLanguage.Japanese) {
					SetLanguage("JP");
				} else if (Application.systemLanguage == SystemLanguage.Korean) {
					SetLanguage("KR");
				} else {
					SetLanguage("EN");
				}
			} else {
				string languageType = PlayerPrefs.GetString("language");
				SetLanguage(languageType);
			}
		}

		/// <summary>
		/// The code is written to PlayerPrefs and saved at once.
		/// </summary>
		public void SetLanguage(string language) {
			CurrentLanguage = language;
			PlayerPrefs.SetString("language", CurrentLanguage);
			PlayerPrefs.Save();
		}

		// TowerTextList
		[Preload]
		public List<TowerText> TowerTextList {
			get {
				if (_TowerTextList == null) {
					_TowerTextList = TowerTextDao.GetAll().ToList();
				}
				return _TowerTextList;
			}
		}
		
		/// <summary>
		/// Returns the CurrentLanguage column of the first row matching the type and tower. An
		/// empty string comes back when no row matches or the code has no column. The enemy, UI and
		/// other text lookups below follow the same pattern.
		/// </summary>
		public string GetTowerText(string towerTextType, int towerId) {
			_towerText = TowerTextList.Where(x => x.TowerTextType == towerTextType && x.TowerId == towerId).FirstOrDefault();
			if (_towerText != null) {
				switch (CurrentLanguage) {
				case "EN":
					return _towerText.TextEN;
				case "zhTW":
					return _towerText.TextZHTW;
				case "zhCN":
					return _towerText.TextZHCN;
				case "FR":
					return _towerText.TextFR;
				case "PTBR":
					return _towerText.TextPTBR;
				case "JP":
					return _towerText.TextJP;
				case "KR":
					return _towerText.TextKR;
				}
			}
			return string.Empty;
		}
		
		// EnemyTextList
		[Preload]
		public List<EnemyText> EnemyTextList {
			get {
				if (_EnemyTextList == null) {
					_EnemyTextList = EnemyTextDao.GetAll().ToList();
				}
				return _EnemyTextList;
			}
		}
		
		/// <summary>
		/// An enemyId of 0 selects texts that belong to no particular enemy.
		/// </summary>
		public string GetEnemyText(string enemyTextType, int enemyId = 0) {
			_enemyText = EnemyTextList.Where(x => x.EnemyTextType == enemyTextType && x.EnemyId == enemyId).FirstOrDefault();
			if (_enemyText != null) {
				switch (CurrentLanguage) {
				case "EN":
					return _enemyText.TextEN;
				case "zhTW":
					return _enemyText.TextZHTW;
				case "zhCN":
					return _enemyText.TextZHCN;
				case "FR":
					return _enemyText.TextFR;
				case "PTBR":
					return _enemyText.TextPTBR;
				case "JP":
					return _enemyText.TextJP;
				case "KR":
					return _enemyText.TextKR;
				}
			}
			return string.Empty;
		}
		
		// UITextDict
		[Preload]
		public Dictionary<string, UIText> UITextDict {
			get {
				if (_UITextDict == null) {
					_UITextDict = UITextDao.GetAll().ToDictionary(x => x.UITextName);
				}
				return _UITextDict;
			}
		}
		
		/// <summary>
		/// Looks the name up in a dictionary instead of scanning a list.
		/// </summary>
		public string GetUIText(string uiTextName) {
			if (UITextDict.ContainsKey(uiTextName)) {
				switch (CurrentLanguage) {
				case "EN":
					return UITextDict[uiTextName].TextEN;
				case "zhTW":
					return UITextDict[uiTextName].TextZHTW;
				case "zhCN":
					return UITextDict[uiTextName].TextZHCN;
				case "FR":
					return UITextDict[uiTextName].TextFR;
				case "PTBR":
					return UITextDict[uiTextName].TextPTBR;
				case "JP":
					return UITextDict[uiTextName].TextJP;
				case "KR":
					return UITextDict[uiTextName].TextKR;
				}
			}
			return string.Empty;
		}
		
		// OtherTextList
		[Preload]
		public List<OtherText> OtherTextList {
			get {
				if (_OtherTextList == null) {
					_OtherTextList = OtherTextDao.GetAll().ToList();
				}
				return _OtherTextList;
			}
		}
		
		public string GetOtherText(string otherTextType, int referenceId) {
			_otherText = OtherTextList.Where(x => x.OtherTextType == otherTextType && x.ReferenceId == referenceId).FirstOrDefault();
			if (_otherText != null) {
				switch (CurrentLanguage) {
				case "EN":
					return _otherText.TextEN;
				case "zhTW":
					return _otherText.TextZHTW;
				case "zhCN":
					return _otherText.TextZHCN;
				case "FR":
					return _otherText.TextFR;
				case "PTBR":
					return _otherText.TextPTBR;
				case "JP":
					return _otherText.TextJP;
				case "KR":
					return _otherText.TextKR;
				}
			}
			return string.Empty;
		}
		
		// ScheduleNotificationList
		[Preload]
		public List<ScheduleNotification> ScheduleNotificationList {
			get {
				if (_ScheduleNotificationList == null) {
					_ScheduleNotificationList = ScheduleNotificationDao.GetAll().ToList();
				}
				return _ScheduleNotificationList;
			}
		}
		
		public string GetRandomScheduleNotification() {
			// Ordering by Random.value shuffles the rows, so the first row is a random one. Only
			// EN, zhTW and zhCN have columns here; any other language gets an empty string.
			_scheduleNotification = ScheduleNotificationList.OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
			if (_scheduleNotification != null) {
				switch (CurrentLanguage) {
				case "EN":
					return _scheduleNotification.TextEN;
				case "zhTW":
					return _scheduleNotification.TextZHTW;
				case "zhCN":
					return _scheduleNotification.TextZHCN;
				}
			}
			return string.Empty;
		}

		// MapList
		[Preload]
		public List<Map> MapList {
			get {
				if(_MapList == null) {
					_MapList = MapDao.GetAll().ToList();
				}
				return _MapList;
			}
		}

		public Map GetMap(int mapId) {
			return MapList.FirstOrDefault(x => x.MapId == mapId);
		}

		/// <summary>
		/// A map is unlocked when it needs no other map (UnlockMapId 0) or its required map has
		/// been completed at least once.
		/// </summary>
		public List<Map> GetUnlockedMapList() {
			return MapList.Where(x => x.UnlockMapId == 0 || GetUserMap(x.UnlockMapId).CompleteCount > 0).ToList();
		}

		// MapGroupDictionary
		private Dictionary<int, MapGroup> MapGroupDictionary {
			get {
				// Starts empty; map groups have no table and are built by InitUserMap.
				if (_mapGroupDictionary == null) {
					_mapGroupDictionary = new Dictionary<int, MapGroup>();
				}
				return _mapGroupDictionary;
			}
		}

		/// <summary>
		/// Returns null until InitUserMap has placed a map of that group.
		/// </summary>
		public MapGroup GetMapGroup(int groupId) {
			if (MapGroupDictionary.ContainsKey(groupId)) {
				return MapGroupDictionary[groupId];
			}
			return null;
		}
		
		// UserMapList
		[Preload]
		public List<UserMap> UserMapList {
			get {
				if (_UserMapList == null) {
					_UserMapList = UserMapDao.GetAll().ToList();
					foreach (UserMap userMap in _UserMapList) {
						userMap.Map = GetMap(userMap.MapId);
					}
				}
				return _UserMapList;
			}
		}
		
		public UserMap GetUserMap(int mapId) {
			return UserMapList.FirstOrDefault(x => x.MapId == mapId);
		}
		
		/// <summary>
		/// Creates a user row for each new map and rebuilds the groups on every call, handing each
		/// map to its group with its MapLevel.
		/// </summary>
		public void InitUserMap() {
			foreach (Map map in MapList) {
				UserMap userMap = GetUserMap(map.MapId);
				if (userMap == null) {
					userMap = new UserMap() { MapId = map.MapId, WaveRecord = 0, CompleteCount = 0, Rewarded = false };
					UserMapDao.Create(userMap);
					userMap.Map = map;
					UserMapList.Add(userMap);
				}

				MapGroup mapGroup = GetMapGroup(map.MapGroupId);
				if (mapGroup == null) {
					mapGroup = new MapGroup(map.MapGroupId, map.MapType);
					MapGroupDictionary[mapGroup.MapGroupId] = mapGroup;
				}
				mapGroup.AssignMapId(map.MapId, map.MapLevel);
			}
		}

		//current level, will use when display
		public void CheckUpdateWaveRecord() {
			// Keeps the highest wave reached on the current map; only an increase is saved.
			UserMap userMap = GetUserMap(UserData.CurrentMapId);
			if (UserData.CurrentWave > userMap.WaveRecord) {
				userMap.WaveRecord = UserData.CurrentWave;
				UserMapDao.Save(userMap);
			}
		}

		/// <summary>
		/// True once the normal map of the first Element group has been played; false before
		/// InitUserMap or when no such group exists.
		/// </summary>
		public bool CanPowerStoneShow() {
			MapGroup mapGroup = MapGroupDictionary.Values.Where(x => x.MapType == Business.Map.Element).FirstOrDefault();
			if (mapGroup != null) {
				UserMap userMap = GetUserMap(mapGroup.NormalMapId);
				if (userMap != null) {
					return userMap.Played;
				}
			}
			return false;
		}
		
		// ObstacleList
		[Preload]
		public List<Obstacle> ObstacleList {
			get {
				if (_ObstacleList == null) {
					_ObstacleList = ObstacleDao.GetAll().ToList();
				}
				return _ObstacleList;
			}
		}
		
		/// <summary>
		/// Obstacles are looked up by slot, and the first match is returned.
		/// </summary>
		public Obstacle GetObstacle(int slot) {
			return ObstacleList.FirstOrDefault(x => x.Slot == slot);
		}
		
		// UserObstacleList
		[Preload]
		public List<UserObstacle> UserObstacleList {
			get {
				if (_UserObstacleList == null) {
					_UserObstacleList = UserObstacleDao.GetAll().ToList();
					foreach (UserObstacle userObstacle in _UserObstacleList) {
						userObstacle.Obstacle = GetObstacle(userObstacle.Slot);
					}
				}
				return _UserObstacleList;
			}
		}
		
		public UserObstacle GetUserObstacle(int slot) {
			return UserObstacleList.FirstOrDefault(x => x.Slot == slot);
		}	

		/// <summary>
		/// New obstacles start with Health 0.
		/// </summary>
		public void InitUserObstacle() {
			foreach (Obstacle obstacle in ObstacleList) {
				UserObstacle userObstacle = GetUserObstacle(obstacle.Slot);
				if (userObstacle == null) {
					userObstacle = new UserObstacle() { Slot = obstacle.Slot, Health = 0 };
					UserObstacleDao.Create(userObstacle);
					UserObstacleList.Add(userObstacle);
					userObstacle.Obstacle = obstacle;
				}
			}
		}

		public void SetUserObstacleHealth(UserObstacle userObstacle, int health) {
			userObstacle.Health = health;
			UserObstacleDao.Save (userObstacle);
		}

		/// <summary>
		/// Clearing an obstacle means setting its health to 0 and saving it.
		/// </summary>
		public void RemoveUserObstacle(UserObstacle userObstacle) {
			userObstacle.Health = 0;
			UserObstacleDao.Save (userObstacle);
		}

		private Dictionary<string, List<RankConfig>> RankConfigDictionary {
			get {
				// Splits the rank rows by mode into Normal and Hard lists, each sorted by ScoreMin
				// from high to low. The first row whose minimum the damage reaches is then the
				// best rank earned.
				if (_rankConfigDictionary == null) {
					_rankConfigDictionary = new Dictionary<string, List<RankConfig>>();
					var rankConfigList = RankConfigDao.GetAll();
					_rankConfigDictionary["Normal"] = rankConfigList.Where(x => x.Mode == RankConfig.Normal).OrderByDescending(x => x.ScoreMin).ToList();
					_rankConfigDictionary["Hard"] = rankConfigList.Where(x => x.Mode == RankConfig.Hard).OrderByDescending(x => x.ScoreMin).ToList();
				}
				return _rankConfigDictionary;
			}
		}

		/// <summary>
		/// Damage that reaches no row earns rank F.
		/// </summary>
		public string GetRank(string mapLevel, long damage) {
			RankConfig rc = GetRankConfigByLevelAndDamage(mapLevel, damage);
			if (rc != null) {
				return rc.Ranking;
			}
			return "F";
		}

		// call before ending game
		public long GetRankReward(string mapLevel, long damage) {
			RankConfig rc = GetRankConfigByLevelAndDamage(mapLevel, damage);
			if (rc != null) {
				return rc.RewardPowerStone;
			}
			return 0;
		}

		/// <summary>
		/// With minimums of 1000, 500 and 0, a damage of 700 skips 1000 and returns the 500 row. A
		/// level other than Normal or Hard finds nothing and returns null.
		/// </summary>
		private RankConfig GetRankConfigByLevelAndDamage(string mapLevel, long damage) {
			if (RankConfigDictionary.ContainsKey(mapLevel)) {
				List<RankConfig> rcList = RankConfigDictionary[mapLevel];
				foreach(RankConfig rc in rcList) {
					if (rc.ScoreMin <= damage) {
						return rc;
					}
				}
			}
			return null;
		}
		
		// BonusList
		[Preload]
		public List<Business.Bonus> BonusList {
			get {
				if (_BonusList == null) {
					_BonusList = BonusDao.GetAll().ToList();
				}
				return _BonusList;
			}
		}
		
		// UserBonusman
		[Preload]
		public UserBonusman UserBonusman {
			get {
				// Not stored in the database: each run starts with the Bonusman in Cooldown.
				if (_UserBonusman == null) {
					_UserBonusman = new UserBonusman() { ActionType = UserBonusman.Cooldown };
				}
				return _UserBonusman;
			}
		}
		
		/// <summary>
		/// Advances the Bonusman state and always returns true. Cooldown clears the offer, Leave
		/// and LeaveSadly restart the wave, and Come draws a bonus.
		/// </summary>
		public bool UpdateBonusmanAction(string actionType, bool noAds = false) {
			switch (actionType) {
			case VELTEVEX.Business.Bonusman.Cooldown:
				UserBonusman.Bonus = null;
				UserBonusman.Amount = 0;
				break;
			case VELTEVEX.Business.Bonusman.Leave:
			case VELTEVEX.Business.Bonusman.LeaveSadly:
				UpdateGameAction("WaveActive");
				break;
			case VELTEVEX.Business.Bonusman.Come:
				// Candidates exclude the last offered bonus. Event-only bonuses count only while a
				// server event is on and has started.
				var filteredList =  BonusList.Where(x => x.BonusId != _lastBonusId && (!x.EventOnly || (ServerEventService.EventOn && !ServerEventService.IsEventWaitingStart())));
				float totalWeight = filteredList.Sum(x => x.Weight);
				float rand = UnityEngine.Random.value;
				// Weighted draw: with weights 1 and 3 the total is 4, and a roll of 0.6 gives 2.4.
				// That passes the first bonus (2.4 > 1), drops to 1.4 and lands in the second.
				float value = rand * totalWeight;
				foreach(Business.Bonus bonus in filteredList) {
					if (value <= bonus.Weight) {
						UserBonusman.Bonus = bonus;
						UserBonusman.AdsWatched = false;
						// The event id is stamped on the shared Bonus config object, tying the
						// reward to the running event.
						if (bonus.EventOnly) {
							bonus.EventId = ServerEventService.EventId;
						}
						break;
					}
					value = value - bonus.Weight;
				}
				switch(UserBonusman.Bonus.BonusType) {
				case VELTEVEX.Business.Bonus.Coin:
					// Coin rewards grow with the wave: a base of 100 with a factor of 0.1 at wave
					// 20 gives 100 × (1 + 2) = 300.
					UserBonusman.Amount = (long)(UserBonusman.Bonus.BaseAmount * (1 + UserBonusman.Bonus.Factor * UserData.CurrentWave));
					break;
				case VELTEVEX.Business.Bonus.Orb:
				case VELTEVEX.Business.Bonus.Gem:
				case VELTEVEX.Business.Bonus.DamageBuff:
				case VELTEVEX.Business.Bonus.EarnCoinBuff:
				case VELTEVEX.Business.Bonus.Stone:
					UserBonusman.Amount = UserBonusman.Bonus.BaseAmount;
					break;
				}
				_lastBonusId = UserBonusman.Bonus.BonusId;
				break;
			}
			UserBonusman.ActionType = actionType;
			return true;
		}

		/// <summary>
		/// Declining sends the Bonusman straight back to Cooldown without any reward.
		/// </summary>
		public void RejectUserBonusman() {
			lock (_npcLock) {
				UpdateBonusmanAction(VELTEVEX.Business.Bonusman.Cooldown);
			}
		}
		
		public void WatchAdsUserBonusman() {
			lock (_npcLock) {
				UserBonusman.AdsWatched = true;
			}
		}
		
		// SalesmanOfferList
		[Preload]
		public List<SalesmanOffer> SalesmanOfferList {
			get {
				if (_SalesmanOfferList == null) {
					_SalesmanOfferList = SalesmanOfferDao.GetAll().ToList();
				}
				return _SalesmanOfferList;
			}
		}
		
		// UserSalesman
		[Preload]
		public UserSalesman UserSalesman {
			get {
				// Not stored in the database: each run starts with the salesman in Cooldown.
				if (_UserSalesman == null) {
					_UserSalesman = new UserSalesman() { ActionType = UserSalesman.Cooldown };
				}
				return _UserSalesman;
			}
		}
		
		/// <summary>
		/// Returns false only when Come finds no affordable offer, and ActionType is then left
		/// unchanged. When the seller bundle should show, Come picks no offer and still succeeds.
		/// </summary>
		public bool UpdateSalesmanAction(string actionType) {
			switch (actionType) {
			case UserSalesman.Come:
				UserSalesman.SalesmanOffer = null;
				if (!IsShowSellerBundle()) {
					var filterList = SalesmanOfferList.Where(x => !x.EventOnly || (ServerEventService.EventOn && !ServerEventService.IsEventWaitingStart()));
					float totalWeight = filterList.Sum(x => x.Weight);
					float rand = UnityEngine.Random.value;
					float value = rand * totalWeight;
					foreach(SalesmanOffer offer in filterList) {
						if (value <= offer.Weight) {
							UserSalesman.SalesmanOffer = offer;
							if (offer.EventOnly) {
								offer.EventId = ServerEventService.EventId;
							}
							break;
						}
						value = value - offer.Weight;
					}
					// The offer is refused when the player holds fewer coins than its MinCoinCost.
					if(UserSalesman.SalesmanOffer == null || UserData.UserCoin < UserSalesman.SalesmanOffer.MinCoinCost) {
						return false;
					}
					// The cost is MaxCoinCost when the player holds more than that; otherwise the
					// balance rounded down to a whole number of conversions. With whole-number
					// fields and a rate of 100, 1050 coins cost 1000 and give 10, while 5000 coins
					// against a max of 2000 cost 2000 and give 20.
					UserSalesman.CostAmount = UserData.UserCoin > UserSalesman.SalesmanOffer.MaxCoinCost ? UserSalesman.SalesmanOffer.MaxCoinCost : (UserData.UserCoin / UserSalesman.SalesmanOffer.CoinConversionRate) * UserSalesman.SalesmanOffer.CoinConversionRate;
					UserSalesman.ReceiveAmount = UserSalesman.CostAmount / UserSalesman.SalesmanOffer.CoinConversionRate;
				}
				break;
			case UserSalesman.Leave:
			case UserSalesman.LeaveSadly:
				UpdateGameAction("WaveActive");
				break;
			}
			UserSalesman.ActionType = actionType;
			return true;
		}


		// PlayerSkillList
		[Preload]
		public List<PlayerSkill> PlayerSkillList {
			get {
				if (_PlayerSkillList == null) {
					_PlayerSkillList = PlayerSkillDao.GetAll().ToList();
				}
				return _PlayerSkillList;
			}
		}

		public PlayerSkill GetPlayerSkill(int playerSkillId) {
			return PlayerSkillList.FirstOrDefault(x => x.PlayerSkillId == playerSkillId);
		}

		// PlayerSkillUpgradeList
		[Preload]
		public List<PlayerSkillUpgrade> PlayerSkillUpgradeList {
			get {
				if (_PlayerSkillUpgradeList == null) {
					_PlayerSkillUpgradeList = PlayerSkillUpgradeDao.GetAll().ToList();
				}
				return _PlayerSkillUpgradeList;
			}
		}

		/// <summary>
		/// Returns null beyond the last level, which is how NextPlayerSkillUpgrade marks the top
		/// level.
		/// </summary>
		public PlayerSkillUpgrade GetPlayerSkillUpgrade(int skillId, int level) {
			return PlayerSkillUpgradeList.FirstOrDefault(x => x.PlayerSkillId == skillId && x.Level == level);
		}

		[Preload]
		public Dictionary<int, long> FinalAttackDamageDictionary {
			get {
				// Reads every FinalAttackDamage row again on each access and overwrites the
				// entries by level. The same pass fills the ice dictionary, keyed by IceSkillLevel
				// for rows where it is positive.
				if (_finalAttackDamageDictionary == null) {
					_finalAttackDamageDictionary = new Dictionary<int, long>();
				}
				if (_iceFinalAttackDamageDictionary == null) {
					_iceFinalAttackDamageDictionary = new Dictionary<int, long>();
				}

				IEnumerable<FinalAttackDamage> finalAttackDamageList = FinalAttackDamageDao.GetAll();
				foreach (FinalAttackDamage finalAttackDamage in finalAttackDamageList) {
					_finalAttackDamageDictionary[finalAttackDamage.Level] = finalAttackDamage.Damage;
					if (finalAttackDamage.IceSkillLevel > 0) {
						_iceFinalAttackDamageDictionary[finalAttackDamage.IceSkillLevel] = finalAttackDamage.Damage;
					}
				}
				return _finalAttackDamageDictionary;
			}
		}

		public Dictionary<int, long> IceFinalAttackDamageDictionary {
			get {
				// The if has an empty body and works only through its side effect: while the ice
				// dictionary is null, reading FinalAttackDamageDictionary runs the getter that
				// creates and fills both.
				if (_iceFinalAttackDamageDictionary == null && FinalAttackDamageDictionary.ContainsKey(1)) { }
				return _iceFinalAttackDamageDictionary;
			}
		}

		// UserPlayerSkillList
		[Preload]
		public List<UserPlayerSkill> UserPlayerSkillList {
			get {
				// Linking each row also sets its current and next upgrade and rechecks unlocking,
				// which may save and commit while loading.
				if (_UserPlayerSkillList == null) {
					_UserPlayerSkillList = UserPlayerSkillDao.GetAll().ToList();
					foreach (UserPlayerSkill userPlayerSkill in _UserPlayerSkillList) {
						userPlayerSkill.PlayerSkill = GetPlayerSkill(userPlayerSkill.PlayerSkillId);
						UpdatePlayerSkillInfo(userPlayerSkill);
						UpdatePlayerSkillLocked(userPlayerSkill);
					}
				}
				return _UserPlayerSkillList;
			}
		}

		public UserPlayerSkill GetUserPlayerSkill(int playerSkillId) {
			return UserPlayerSkillList.FirstOrDefault(x => x.PlayerSkillId == playerSkillId);
		}
		
		/// <summary>
		/// Finds a locked active skill that unlocks on the very next wave.
		/// </summary>
		public UserPlayerSkill GetNextWaveUnlockPlayerSkill() {
			return UserPlayerSkillList.FirstOrDefault(x => !x.IsUnlocked && x.PlayerSkill.PlayerSkillType == PlayerSkill.Active && x.PlayerSkill.UnlockWave == UserData.CurrentWave + 1);
		}

		/// <summary>
		/// Creates a row for each skill with a level-1 upgrade; a free first level starts the skill
		/// at 1, otherwise at 0. Every skill, new or loaded, is reset to Idle.
		/// </summary>
		public void InitUserPlayerSkill() {
			foreach (PlayerSkillUpgrade playerSkillUpgrade in PlayerSkillUpgradeList.Where(x => x.Level == 1)) {
				UserPlayerSkill userPlayerSkill = GetUserPlayerSkill(playerSkillUpgrade.PlayerSkillId);
				if (userPlayerSkill == null) {
					userPlayerSkill = new UserPlayerSkill() {
						PlayerSkillId = playerSkillUpgrade.PlayerSkillId,
						Level = playerSkillUpgrade.UpgradeCurrencyAmount == 0 ? 1 : 0,
					};
					userPlayerSkill.PlayerSkill = GetPlayerSkill(playerSkillUpgrade.PlayerSkillId);
					UpdatePlayerSkillInfo(userPlayerSkill);
					UpdatePlayerSkillLocked(userPlayerSkill);
					UserPlayerSkillDao.Create(userPlayerSkill);
					UserPlayerSkillList.Add(userPlayerSkill);
				}
				userPlayerSkill.ActionType = UserPlayerSkill.Idle;
			}
		}

		/// <summary>
		/// Charges the next level's price, then moves the cached rows one level forward before
		/// raising Level. At level 2 the current row becomes level 3 and the next row level 4. The
		/// caller must make sure a next level exists and is affordable.
		/// </summary>
		public void UpgradeUserPlayerSkill(UserPlayerSkill userPlayerSkill) {
			SpendCurrency(userPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType, userPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyAmount);

			UpdatePlayerSkillInfo(userPlayerSkill, 1);
			userPlayerSkill.Level++;
			UserPlayerSkillDao.Save(userPlayerSkill);
			CheckFinishUpgradeSkillTutorial();

			// Upgrading CoinObstacleLevelUp also flags every obstacle for restore.
			if (userPlayerSkill.PlayerSkillId == PlayerSkillId.CoinObstacleLevelUp) {
				RestoreObstacle();
			}
		}

		/// <summary>
		/// Only GemObstacleSummon is handled: its current level's Amount is the price, and paying
		/// it flags every obstacle for restore.
		/// </summary>
		public void UseUserPlayerSkillByCurrency(UserPlayerSkill userPlayerSkill) {
			if (userPlayerSkill != null && userPlayerSkill.PlayerSkillId == PlayerSkillId.GemObstacleSummon) {
				SpendCurrency(userPlayerSkill.CurrentPlayerSkillUpgrade.UpgradeCurrencyType, (long)userPlayerSkill.CurrentPlayerSkillUpgrade.Amount);
				RestoreObstacle();
			}
		}

		/// <summary>
		/// Only sets RestoreTriggerBySkill on each obstacle; no health is changed here.
		/// </summary>
		public void RestoreObstacle() {
			foreach (UserObstacle userObstacle in UserObstacleList) {
				userObstacle.RestoreTriggerBySkill = true;
			}
		}

		/// <summary>
		/// Current falls back to the next level when the current level has no row, as at level 0,
		/// so an unbought skill shows its first level. Next is null at the top level.
		/// </summary>
		private void UpdatePlayerSkillInfo(UserPlayerSkill userPlayerSkill, int levelOffset = 0) {
			userPlayerSkill.CurrentPlayerSkillUpgrade = GetPlayerSkillUpgrade(userPlayerSkill.PlayerSkillId, userPlayerSkill.Level + levelOffset);
			if (userPlayerSkill.CurrentPlayerSkillUpgrade == null) {
				userPlayerSkill.CurrentPlayerSkillUpgrade = GetPlayerSkillUpgrade(userPlayerSkill.PlayerSkillId, userPlayerSkill.Level + 1 + levelOffset);
			}
			userPlayerSkill.NextPlayerSkillUpgrade = GetPlayerSkillUpgrade(userPlayerSkill.PlayerSkillId, userPlayerSkill.Level + 1 + levelOffset);
		}

		/// <summary>
		/// An unlocked skill is never locked again. A skill with UnlockWave 0 unlocks at once. Any
		/// map after 1 unlocks the rest, while map 1 needs the wave record or current wave to reach
		/// UnlockWave, or the map completed. The row is saved each time and flushed to disk when
		/// unlocked.
		/// </summary>
		private void UpdatePlayerSkillLocked(UserPlayerSkill userPlayerSkill) {
			if (userPlayerSkill.IsUnlocked) {
				return;
			}
			if (userPlayerSkill.PlayerSkill.UnlockWave > 0) {
				bool unlocked = false;
				if (UserData.CurrentMapId > 1) {
					unlocked = true;
				}
				else {
					UserMap userMap = GetUserMap(UserData.CurrentMapId);
					if (userMap != null && (userMap.WaveRecord >= userPlayerSkill.PlayerSkill.UnlockWave || userMap.CompleteCount > 0)) {
						unlocked = true;
					}
					else {
						unlocked = UserData.CurrentWave >= userPlayerSkill.PlayerSkill.UnlockWave;
					}
				}
				userPlayerSkill.IsUnlocked = unlocked;
			}
			else {
				userPlayerSkill.IsUnlocked = true;
			}
			UserPlayerSkillDao.Save(userPlayerSkill);
			if (userPlayerSkill.IsUnlocked) {
				CommitUnitOfWork();
				CommitDatabase();
			}
		}

		//make this active
		public void ActivatePlayerSkill(UserPlayerSkill userPlayerSkill, int referenceId = 0) {
			// The five AOE skills enter Cooldown when used; the selection is cleared in every
			// case.
			if (userPlayerSkill == null) {
				return;
			}
			switch (userPlayerSkill.PlayerSkillId) {
			case PlayerSkillId.AOEDamage:
			case PlayerSkillId.AOEFreeze:
			case PlayerSkillId.AOESlow:
			case PlayerSkillId.AOEDefenceBreak:
			case PlayerSkillId.AOEIgnoreDefence:
				userPlayerSkill.ActionType = VELTEVEX.Business.UserPlayerSkill.Cooldown;
				break;
			}
			SelectUserPlayerSkill(null);
		}

		public void SelectUserPlayerSkill(UserPlayerSkill userPlayerSkill) {
			UserData.SelectedPlayerSkill = userPlayerSkill;
		}

		/// <summary>
		/// Steps the cycle: Active goes to Cooldown and Cooldown to Idle, while Idle stays.
		/// </summary>
		public void UpdatePlayerSkill(UserPlayerSkill userPlayerSkill) {
			lock (_playerSkillLock) {
				if (userPlayerSkill.ActionType == VELTEVEX.Business.UserPlayerSkill.Active) {
					userPlayerSkill.ActionType = VELTEVEX.Business.UserPlayerSkill.Cooldown;
				} else if (userPlayerSkill.ActionType == VELTEVEX.Business.UserPlayerSkill.Cooldown) {
					userPlayerSkill.ActionType = VELTEVEX.Business.UserPlayerSkill.Idle;
				}
			}
		}
		
		/// <summary>
		/// Only coin prices are checked, so a skill priced in gems never makes this true.
		/// </summary>
		public bool CanUpgradeUnlockedPlayerSkill() {
			foreach (UserPlayerSkill ups in UserPlayerSkillList) {
				if (ups.IsUnlocked && ups.NextPlayerSkillUpgrade != null
					&& ups.NextPlayerSkillUpgrade.UpgradeCurrencyType == GeneralConfig.Coin 
					&& CanSpendCurrency(GeneralConfig.Coin, ups.NextPlayerSkillUpgrade.UpgradeCurrencyAmount)) {
					return true;
				}
			}
			return false;
		}
		
		// StoreProductList
		[Preload]
		public List<StoreProduct> StoreProductList {
			get {
				if (_StoreProductList == null) {
					_StoreProductList = StoreProductDao.GetAll().ToList();
				}
				return _StoreProductList;
			}
		}
		
		public StoreProduct GetStoreProduct(int storeProductId) {
			return StoreProductList.FirstOrDefault(x => x.StoreProductId == storeProductId);
		}

		/// <summary>
		/// Uses First, which throws for an unknown SKU instead of returning null.
		/// </summary>
		public StoreProduct GetStoreProductBySku(string sku) {
			return StoreProductList.First(x => x.Sku == sku);
		}
		
		// StoreProductBundleList
		[Preload]
		public List<StoreProductBundle> StoreProductBundleList {
			get {
				if (_StoreProductBundleList == null) {
					_StoreProductBundleList = StoreProductBundleDao.GetAll().ToList();
				}
				return _StoreProductBundleList;
			}
		}
		
		public StoreProductBundle GetStoreProductBundle(int storeProductId) {
			return StoreProductBundleList.FirstOrDefault(x => x.StoreProductId == storeProductId);
		}
		
		// UserStoreProductBundleList
		[Preload]
		public List<UserStoreProductBundle> UserStoreProductBundleList {
			get {
				// Countdowns are stopped after loading; the GetAvailable methods start one.
				if (_UserStoreProductBundleList == null) {
					_UserStoreProductBundleList = UserStoreProductBundleDao.GetAll().ToList();
					foreach (UserStoreProductBundle userStoreProductBundle in _UserStoreProductBundleList) {
						userStoreProductBundle.StoreProduct = GetStoreProduct(userStoreProductBundle.StoreProductId);
						userStoreProductBundle.ActiveCountdown = false;
					}
				}
				return _UserStoreProductBundleList;
			}
		}
		
		/// <summary>
		/// New bundle products get a row with their full BundleDuration as RemainTime;
		/// ResumeUpdateGameTime treats that full value as not yet started.
		/// </summary>
		public void InitUserStoreProductBundle() {
			//Initialize UserStoreProductBundle
			foreach (StoreProduct storeProduct in StoreProductList.Where(x => x.ProductType == StoreProduct.Bundle)) {
				UserStoreProductBundle userStoreProductBundle = UserStoreProductBundleList.FirstOrDefault(x => x.StoreProductId == storeProduct.StoreProductId);
				if (userStoreProductBundle == null) {
					userStoreProductBundle = new UserStoreProductBundle() 
						{ StoreProductId = storeProduct.StoreProductId, Purchased = false, RemainTime = storeProduct.BundleDuration };
					UserStoreProductBundleDao.Create(userStoreProductBundle);
					UserStoreProductBundleList.Add(userStoreProductBundle);
					userStoreProductBundle.StoreProduct = GetStoreProduct(userStoreProductBundle.StoreProductId);
				}
				userStoreProductBundle.ActiveCountdown = false;
			}
		}
		
		/// <summary>
		/// Picks the first unexpired, unbought bundle with an id up to 303 and starts its
		/// countdown.
		/// </summary>
		public UserStoreProductBundle GetAvailableUserStoreProductBundleOld() {
			UserStoreProductBundle userStoreProductBundle = UserStoreProductBundleList.FirstOrDefault(x =>
				x.RemainTime > 0
				&& !x.Purchased
				&& x.StoreProduct != null
				&& x.StoreProductId <= 303);
			if (userStoreProductBundle != null) {
				userStoreProductBundle.ActiveCountdown = true;
				_activeUserStoreProductBundle = userStoreProductBundle;
			}
			return userStoreProductBundle;
		}
		
		/// <summary>
		/// Chooses the one bundle to offer and starts its countdown. Bundle 301 comes first while
		/// time remains and it is unbought. After that, nothing is offered until the seller bundle
		/// was shown, wave 15 of map 1 was completed, or game speed is on. The order is then 302
		/// and 303 when 301 was bought, 305, 302 and 303 with game speed, otherwise 306, 302 and
		/// 303. A missing row returns null.
		/// </summary>
		public UserStoreProductBundle GetAvailableUserStoreProductBundle() {
			UserStoreProductBundle userStoreProductBundle = null;
			//Get active UserStoreProductBundle
			UserStoreProductBundle userBundle301 = GetUserStoreProductBundle(301);
			if (userBundle301 == null) {
				return null;
			}
			if (userBundle301.RemainTime > 0 && !userBundle301.Purchased) {
				userStoreProductBundle = userBundle301;
			} else {
				UserWave userWave = GetUserWave(1, 15);

				bool showSeller = UserStats.SellerBundleShow || (userWave != null && userWave.CompleteCount >= 1);
				if (showSeller || UserStats.EnabledGameSpeed) {
					if (userBundle301.Purchased) {
						UserStoreProductBundle userBundle302 = GetUserStoreProductBundle(302);
						if (userBundle302 == null) {
							return null;
						}
						if (userBundle302.RemainTime > 0 && !userBundle302.Purchased) {
							userStoreProductBundle = userBundle302;
						} else {
							UserStoreProductBundle userBundle303 = GetUserStoreProductBundle(303);
							if (userBundle303 == null) {
								return null;
							}
							if (userBundle303.RemainTime > 0 && !userBundle303.Purchased) {
								userStoreProductBundle = userBundle303;
							}
						}
					} else if (UserStats.EnabledGameSpeed) {
						UserStoreProductBundle userBundle305 = GetUserStoreProductBundle(305);
						if (userBundle305 == null) {
							return null;
						}
						if (userBundle305.RemainTime > 0 && !userBundle305.Purchased) {
							userStoreProductBundle = userBundle305;
						}
						else {
							UserStoreProductBundle userBundle302 = GetUserStoreProductBundle(302);
							if (userBundle302 == null) {
								return null;
							}
							if (userBundle302.RemainTime > 0 && !userBundle302.Purchased) {
								userStoreProductBundle = userBundle302;
							}
							else {
								UserStoreProductBundle userBundle303 = GetUserStoreProductBundle(303);
								if (userBundle303 == null) {
									return null;
								}
								if (userBundle303.RemainTime > 0 && !userBundle303.Purchased) {
									userStoreProductBundle = userBundle303;
								}
							}
						}
					} else {
						UserStoreProductBundle userBundle306 = GetUserStoreProductBundle(306);
						if (userBundle306 == null) {
							return null;
						}
						if (userBundle306.RemainTime > 0 && !userBundle306.Purchased) {
							userStoreProductBundle = userBundle306;
						}
						else {
							UserStoreProductBundle userBundle302 = GetUserStoreProductBundle(302);
							if (userBundle302 == null) {
								return null;
							}
							if (userBundle302.RemainTime > 0 && !userBundle302.Purchased) {
								userStoreProductBundle = userBundle302;
							}
							else {
								UserStoreProductBundle userBundle303 = GetUserStoreProductBundle(303);
								if (userBundle303 == null) {
									return null;
								}
								if (userBundle303.RemainTime > 0 && !userBundle303.Purchased) {
									userStoreProductBundle = userBundle303;
								}
							}
						}
					}
				}
			}
			// Only one countdown is tracked: a newly chosen bundle replaces the one being ticked,
			// and the earlier bundle keeps its ActiveCountdown flag.
			if (userStoreProductBundle != null) {
				userStoreProductBundle.ActiveCountdown = true;
				_activeUserStoreProductBundle = userStoreProductBundle;
			}
			return userStoreProductBundle;
		}
		
		public UserStoreProductBundle GetUserStoreProductBundle(int storeProductId) {
			return UserStoreProductBundleList.FirstOrDefault(x => x.StoreProductId == storeProductId);
		}
		
		/// <summary>
		/// Grants a bundle's contents only the first time. The row is marked bought with no time
		/// left, coins and gems are paid, and a bundled tower gets one piece at no cost through
		/// GachaTowerPiece. The flush runs on every call, even for a bundle already bought.
		/// </summary>
		public void EarnUserStoreProductBundle(StoreProduct storeProduct) {
			UserStoreProductBundle userStoreProductBundle = GetUserStoreProductBundle(storeProduct.StoreProductId);
			if(!userStoreProductBundle.Purchased) {
				userStoreProductBundle.RemainTime = 0;
				userStoreProductBundle.Purchased = true;
				UserStoreProductBundleDao.Save(userStoreProductBundle);
				StoreProductBundle storeProductBundle = GetStoreProductBundle(storeProduct.StoreProductId);
				if (storeProductBundle.CoinAmount > 0) {
					EarnCoin(storeProductBundle.CoinAmount);
				}
				if (storeProductBundle.GemAmount > 0) {
					EarnGem(storeProductBundle.GemAmount);
				}
				if (storeProductBundle.TowerId > 0) {
					GachaTowerPiece(GeneralConfig.Coin, 0, Tower.Legendary, storeProductBundle.TowerId);
				}
				LogBundle(storeProduct.StoreProductId);
			}
			CommitUnitOfWork();
			CommitDatabase();
		}
		
		/// <summary>
		/// Has no bought flag, so each call grants the contents again; it also turns game speed on
		/// before logging and flushing.
		/// </summary>
		public void EarnUserStoreProductSellerBundle(StoreProduct storeProduct) {
			StoreProductBundle storeProductBundle = GetStoreProductBundle(storeProduct.StoreProductId);
			if (storeProductBundle.CoinAmount > 0) {
				EarnCoin(storeProductBundle.CoinAmount);
			}
			if (storeProductBundle.GemAmount > 0) {
				EarnGem(storeProductBundle.GemAmount);
			}
			if (storeProductBundle.TowerId > 0) {
				GachaTowerPiece(GeneralConfig.Coin, 0, Tower.Legendary, storeProductBundle.TowerId);
			}
			EnableGameSpeed();
			LogBundle(storeProduct.StoreProductId);
			CommitUnitOfWork();
			CommitDatabase();
		}

		/// <summary>
		/// True whenever the cheat is set, or on wave 15 of map 1 when that wave was completed
		/// exactly once and game speed is still off.
		/// </summary>
		public bool IsShowSellerBundle() {
			if (CheatForceSalemanBundle) {
				return true;
			}
			if (UserData.CurrentMapId == 1 && UserData.CurrentWave == 15) {
				UserWave userWave = GetUserWave(UserData.CurrentMapId, UserData.CurrentWave);
				if (userWave != null) {
					return !UserStats.EnabledGameSpeed && userWave.CompleteCount == 1;
				}
			}
			return false;
		}

		/// <summary>
		/// Pays coins, gems and orbs with no bought flag, then flushes.
		/// </summary>
		public void EarnStoreProductPackageBundle(StoreProduct storeProduct) {
			StoreProductBundle storeProductBundle = GetStoreProductBundle(storeProduct.StoreProductId);
			if (storeProductBundle.CoinAmount > 0) {
				EarnCoin(storeProductBundle.CoinAmount);
			}
			if (storeProductBundle.GemAmount > 0) {
				EarnGem(storeProductBundle.GemAmount);
			}
			if (storeProductBundle.OrbAmount > 0) {
				EarnOrb(storeProductBundle.OrbAmount);
			}
			CommitUnitOfWork();
			CommitDatabase();
		}
		
		public StoreProduct GetSellerStoreProduct() {
			return StoreProductList.FirstOrDefault(x => x.ProductType == StoreProduct.SellerBundle);
		}
		
		/// <summary>
		/// Expires the bundle being counted down, so the next GetAvailable call moves on in the
		/// order.
		/// </summary>
		public void CheatNextStarterBundle() {
			if (_activeUserStoreProductBundle != null) {
				_activeUserStoreProductBundle.RemainTime = 0;
				UserStoreProductBundleDao.Save(_activeUserStoreProductBundle);
				_activeUserStoreProductBundle = null;
			}
		}
		
		// TowerSlotList
		[Preload]
		public List<TowerSlot> TowerSlotList {
			get {
				if (_TowerSlotList == null) {
					_TowerSlotList = TowerSlotDao.GetAll().ToList();
				}
				return _TowerSlotList;
			}
		}
		
		public TowerSlot GetTowerSlot(int slot) {
			return TowerSlotList.FirstOrDefault(x => x.Slot == slot);
		}
		
		// UserTowerSlotList
		[Preload]
		public List<UserTowerSlot> UserTowerSlotList {
			get {
				// Buff lists are not stored: each slot gets a new empty list that the buff methods
				// fill during play.
				if (_UserTowerSlotList == null) {
					_UserTowerSlotList = new List<UserTowerSlot>(UserTowerSlotDao.GetAll().ToList());
					foreach (UserTowerSlot userTowerSlot in _UserTowerSlotList) {
						userTowerSlot.TowerSlot = GetTowerSlot(userTowerSlot.Slot);
						userTowerSlot.UserTower = GetUserTower(userTowerSlot.TowerId);
						userTowerSlot.BuffTowerList = new List<UserTower>();
					}
				}
				return _UserTowerSlotList;
			}
		}
		
		public UserTowerSlot GetUserTowerSlot(int slot) {
			return UserTowerSlotList.FirstOrDefault(x => x.Slot == slot);
		}
		
		/// <summary>
		/// Finds the slot holding the tower, or null when the tower is not placed.
		/// </summary>
		public UserTowerSlot GetUserTowerSlot(UserTower userTower) {
			return UserTowerSlotList.FirstOrDefault(x => x.TowerId == userTower.TowerId);
		}
		
		/// <summary>
		/// New slots start empty, and only those with UnlockOrder 0 start unlocked.
		/// </summary>
		public void InitUserTowerSlot() {
			foreach (TowerSlot towerSlot in TowerSlotList) {
				UserTowerSlot userTowerSlot = GetUserTowerSlot(towerSlot.Slot);
				if (userTowerSlot == null) {
					userTowerSlot = new UserTowerSlot() { Slot = towerSlot.Slot, TowerId = 0, Unlocked = towerSlot.UnlockOrder == 0 };
					UserTowerSlotDao.Create(userTowerSlot);
					UserTowerSlotList.Add(userTowerSlot);
					userTowerSlot.UserTower = GetUserTower(userTowerSlot.TowerId);
					userTowerSlot.TowerSlot = towerSlot;
					userTowerSlot.BuffTowerList = new List<UserTower>();
				}
			}
		}
		
		// TowerDict
		[Preload]
		public Dictionary<int, Tower> TowerDict {
			get {
				if (_TowerDict == null) {
					_TowerDict = TowerDao.GetAll().ToDictionary(x => x.TowerId);
				}
				return _TowerDict;
			}
		}
		
		public Tower GetTower(int towerId) {
			if (TowerDict.ContainsKey(towerId)) {
				return TowerDict[towerId];
			}
			return null;
		}
		
		// TowerUpgradeList
		[Preload]
		public List<TowerUpgrade> TowerUpgradeList {
			get {
				if (_TowerUpgradeList == null) {
					_TowerUpgradeList = TowerUpgradeDao.GetAll().ToList();
				}
				return _TowerUpgradeList;
			}
		}
		
		public TowerUpgrade GetTowerUpgrade(string growType, int level) {
			return TowerUpgradeList.FirstOrDefault(x => x.GrowthType == growType && x.Level == level);
		}
		
		// TowerSkillDict
		[Preload]
		public Dictionary<int, TowerSkill> TowerSkillDict {
			get {
				// Keyed by TowerId, so each tower has at most one skill row.
				if (_TowerSkillDict == null) {
					_TowerSkillDict = TowerSkillDao.GetAll().ToDictionary(x => x.TowerId);
				}
				return _TowerSkillDict;
			}
		}
		
		public TowerSkill GetTowerSkill(UserTower userTower) {
			if (TowerSkillDict.ContainsKey(userTower.TowerId)) {
				return TowerSkillDict[userTower.TowerId];
			}
			return null;
		}
		
		// TowerGachaLevelList
		[Preload]
		public List<TowerGachaLevel> TowerGachaLevelList {
			get {
				if (_TowerGachaLevelList == null) {
					_TowerGachaLevelList = TowerGachaLevelDao.GetAll().ToList();
				}
				return _TowerGachaLevelList;
			}
		}
		
		/// <summary>
		/// Gacha rows depend only on rarity and level, so towers of the same rarity share them.
		/// </summary>
		public TowerGachaLevel GetTowerGachaLevel(UserTower userTower, int gachaLevel) {
			return TowerGachaLevelList.FirstOrDefault(x => x.Rarity == userTower.Tower.Rarity && x.Level == gachaLevel);
		}

		/// <summary>
		/// A tower not yet summoned has no current gacha level and uses level 1. Buff and Special
		/// towers read their own multiplier column, and all others read NormalMultiplier.
		/// </summary>
		public float GetTowerGachaLevelMultiplier(UserTower userTower) {
			TowerGachaLevel towerGachaLevel = userTower.CurrentTowerGachaLevel;
			if (towerGachaLevel == null) {
				towerGachaLevel = GetTowerGachaLevel(userTower, 1);
			}
			switch (userTower.Tower.TowerType) {
			case Tower.Buff:
				return towerGachaLevel.BuffMultiplier;
			case Tower.Special:
				return towerGachaLevel.SpecialMultiplier;
			}
			return towerGachaLevel.NormalMultiplier;
		}
		
		// UserTowerDict
		[Preload]
		public ObservableDictionary<int, UserTower> UserTowerDict {
			get {
				// Links each user tower to its config, skill, upgrade rows and gacha rows.
				if (_UserTowerDict == null) {
					_UserTowerDict = new ObservableDictionary<int, UserTower>(UserTowerDao.GetAll().ToDictionary(x => x.TowerId));
					foreach (UserTower userTower in _UserTowerDict.Values) {
						userTower.Tower = GetTower(userTower.TowerId);
						userTower.TowerSkill = GetTowerSkill(userTower);
						UpdateTowerUpgradeInfo(userTower, userTower.Level);
						UpdateTowerGachaLevelInfo(userTower, userTower.GachaLevel);
					}
				}
				return _UserTowerDict;
			}
		}

		/// <summary>
		/// New towers start at level 1 with gacha level 0, the state GachaTowerPiece's first
		/// level-up turns into a new tower.
		/// </summary>
		public void InitUserTower() {
			foreach(Tower tower in TowerDict.Values) {
				UserTower userTower = GetUserTower(tower.TowerId);
				if(userTower == null) {
					userTower = new UserTower() { TowerId = tower.TowerId, Level = 1, GachaLevel = 0, PieceCount = 0, IsNew = false, UltraCurrency = 0, ExtraLevel = 0 };
					UserTowerDao.Create(userTower);
					UserTowerDict.Add(tower.TowerId, userTower);
					userTower.Tower = tower;
					userTower.TowerSkill = GetTowerSkill(userTower);
					UpdateTowerUpgradeInfo(userTower, userTower.Level);
					UpdateTowerGachaLevelInfo(userTower, userTower.GachaLevel);
				}
			}
		}
		
		// owned only 
		public UserTower GetUserTower(int towerId) {
			if (UserTowerDict.ContainsKey(towerId)) {
				return UserTowerDict[towerId];
			}
			return null;
		}
		
		/// <summary>
		/// Cycles through owned towers ordered by rarity and wraps at both ends; the argument must
		/// be owned.
		/// </summary>
		public UserTower GetPrevTower(UserTower userTower) {
			_unlockedUserTowerList = UserTowerDict.Values.Where(x => x.IsOwned).OrderBy(x => CommonUIFunction.SortByRarity(x.Tower.Rarity)).ToList();
			if (userTower == _unlockedUserTowerList.First()) {
				return _unlockedUserTowerList.Last();
			}
			int index = _unlockedUserTowerList.IndexOf(userTower);
			return _unlockedUserTowerList[index - 1];
		}
		
		public UserTower GetNextTower(UserTower userTower) {
			_unlockedUserTowerList = UserTowerDict.Values.Where(x => x.IsOwned).OrderBy(x => CommonUIFunction.SortByRarity(x.Tower.Rarity)).ToList();
			if (userTower == _unlockedUserTowerList.Last()) {
				return _unlockedUserTowerList.First();
			}
			int index = _unlockedUserTowerList.IndexOf(userTower);
			return _unlockedUserTowerList[index + 1];
		}
		
		/// <summary>
		/// Upgrades through the TowerUpgrade table first. Past its last row, a tower that accepts
		/// power stones gains an ExtraLevel instead, until TotalLevel reaches the power stone max
		/// level. A zero cost means no level is left, and an unaffordable cost changes nothing.
		/// </summary>
		public void UpgradeTower(UserTower userTower) {
			string currencyType = string.Empty;
			long currencyAmount = 0;
			bool isPowerStone = false;

			if (userTower.NextTowerUpgrade != null) {
				currencyType = userTower.NextTowerUpgrade.UpgradeCurrencyType;
				currencyAmount = userTower.NextTowerUpgrade.UpgradeCurrencyAmount;
			} else {
				if (userTower.Tower.IgnorePowerStone == false && userTower.TotalLevel < GetPowerStoneMaxLevel()) {
					currencyType = GeneralConfig.PowerStone;
					currencyAmount = GetUpgradePowerStoneCost(userTower);
					isPowerStone = true;
				}
			}
			
			if (currencyAmount == 0) {
				return;
			}

			if (!CanSpendCurrency(currencyType, currencyAmount)) {
				return;
			}

			SpendCurrency(currencyType, currencyAmount);
			
			// A table upgrade moves the cached rows forward first and then copies the new level
			// back into Level.
			if (!isPowerStone) {
				UpdateTowerUpgradeInfo(userTower, userTower.Level + 1);
				userTower.Level = userTower.CurrentTowerUpgrade.Level;
			} else {
				userTower.ExtraLevel++;
			}
			UserTowerDao.Save(userTower);
		}

		/// <summary>
		/// The power stone cost rises by a fixed step per extra level already bought: an initial
		/// cost of 10, an increment of 5 and 3 extra levels give 25. The cost is 0 while table
		/// levels remain or when the tower ignores power stones.
		/// </summary>
		public long GetUpgradePowerStoneCost(UserTower ut) {
			long powerStoneCost = 0;
			if (ut != null) {
				if (!ut.Tower.IgnorePowerStone && ut.NextTowerUpgrade == null) {
					powerStoneCost = GetPowerStoneInitCost() + ut.ExtraLevel * GetPowerStoneIncrementCost();
				}
			}
			return powerStoneCost;
		}

		public bool TowerHaveNextLevel(UserTower userTower) {
			if (userTower == null) {
				return false;
			}
			if (userTower.NextTowerUpgrade != null) {
				return true;
			}
			if(userTower.Tower.IgnorePowerStone == false && userTower.TotalLevel < GetPowerStoneMaxLevel()) {
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Next is null at the top table level, which switches UpgradeTower to power stones.
		/// </summary>
		public void UpdateTowerUpgradeInfo(UserTower userTower, int level) {
			userTower.CurrentTowerUpgrade = GetTowerUpgrade(userTower.Tower.GrowthType, level);
			userTower.NextTowerUpgrade = GetTowerUpgrade(userTower.Tower.GrowthType, level + 1);
		}
		
		public void UpdateTowerGachaLevelInfo(UserTower userTower, int gachaLevel) {
			userTower.CurrentTowerGachaLevel = GetTowerGachaLevel(userTower, gachaLevel);
			userTower.NextTowerGachaLevel = GetTowerGachaLevel(userTower, gachaLevel + 1);
		}

		public void ReadTower(UserTower userTower) {
			if (userTower.IsNew) {
				userTower.IsNew = false;
				UserTowerDao.Save(userTower);
			}
		}

		/// <summary>
		/// True when a slot is empty and an owned tower is not yet placed.
		/// </summary>
		public bool CanAssignUserTower() {
			if (UserTowerSlotList.Any(x => x.UserTower == null) && UserTowerDict.Values.Any(x => x.GachaLevel > 0 && GetUserTowerSlot(x) == null)) {
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Places a tower and swaps. If it was already in a slot, that slot takes the target's
		/// former tower: with A in slot 1 and B in slot 2, assigning A to slot 2 leaves B in slot
		/// 1. Buff entries of the moved tower, or for a new placement of the displaced tower, are
		/// removed; nothing here adds them back.
		/// </summary>
		public void AssignTower(UserTower userTower, UserTowerSlot userTowerSlot) {
			lock (_towerLock) {
				UserTowerSlot prevUserTowerSlot = GetUserTowerSlot(userTower);
				if(prevUserTowerSlot != null) {
					RemoveFromBuffTowerList(prevUserTowerSlot.UserTower);
					prevUserTowerSlot.UserTower = userTowerSlot.UserTower;
					prevUserTowerSlot.TowerId = userTowerSlot.TowerId;
					UserTowerSlotDao.Save(prevUserTowerSlot);
				} else {
					RemoveFromBuffTowerList(userTowerSlot.UserTower);
				}
				userTowerSlot.UserTower = userTower;
				userTowerSlot.TowerId = userTower.TowerId;
				UserTowerSlotDao.Save(userTowerSlot);
			}
		}

		/// <summary>
		/// True when any placed tower can pay its next step, either the table price or the power
		/// stone cost.
		/// </summary>
		public bool CanUpgradeAssignedTower() {
			foreach (UserTowerSlot userTowerSlot in UserTowerSlotList) {
				if (TowerHaveNextLevel(userTowerSlot.UserTower)) {
					long cost = GetUpgradePowerStoneCost(userTowerSlot.UserTower);
					if (userTowerSlot.UserTower.NextTowerUpgrade != null
					    && CanSpendCurrency(userTowerSlot.UserTower.NextTowerUpgrade.UpgradeCurrencyType, userTowerSlot.UserTower.NextTowerUpgrade.UpgradeCurrencyAmount)
					    || (userTowerSlot.UserTower.NextTowerUpgrade == null && CanSpendCurrency(GeneralConfig.PowerStone, cost))) {
						return true;
					}
				}
			}
			return false;
		}
		
		public void RemoveTower(UserTowerSlot userTowerSlot) {
			RemoveFromBuffTowerList(userTowerSlot.UserTower);
			userTowerSlot.UserTower = null;
			userTowerSlot.TowerId = 0;
			UserTowerSlotDao.Save(userTowerSlot);
		}
		
		public void RemoveAllTower() {
			foreach (UserTowerSlot userTowerSlot in UserTowerSlotList) {
				if (userTowerSlot.UserTower != null) {
					RemoveFromBuffTowerList(userTowerSlot.UserTower);
					userTowerSlot.UserTower = null;
					userTowerSlot.TowerId = 0;
					UserTowerSlotDao.Save(userTowerSlot);
				}
				userTowerSlot.BuffTowerList.Clear();
			}
		}
		
		/// <summary>
		/// Each extra level multiplies the table attack by the power stone multiplier: an attack of
		/// 100, a multiplier of 1.1 and 2 extra levels give 121.
		/// </summary>
		public long GetUserTowerBaseAttack(UserTower ut) {
			double multiple = 1;
			if (ut.ExtraLevel > 0) {
				multiple = Math.Pow(GetPowerStoneMultiplier(), ut.ExtraLevel);
			}
			
			return (long)(ut.CurrentTowerUpgrade.Attack * multiple);
		}

		/// <summary>
		/// Every bonus adds to one multiplier that starts at 1: adjacent attack buffs, two tower
		/// attack skills, the element skill, the DamageBuff total and the gacha NormalMultiplier
		/// minus 1. A base of 100 with a fire skill of 0.2, a bonus of 0.1 and a gacha multiplier
		/// of 1.5 gives 1.8 and 180. GemDoubleTowerAttack doubles that to 360.
		/// </summary>
		public long GetUserTowerAttack(UserTowerSlot userTowerSlot, string element) {
			float multiplier = 1.0f;
			foreach(UserTower adjacentBuffTower in userTowerSlot.BuffTowerList) {
				if (adjacentBuffTower != null && adjacentBuffTower.TowerBuffActive && adjacentBuffTower.TowerSkill.TowerSkillType == TowerSkill.AdjacentAttackBuff) {
					// Each buff tower adds its skill's AttackMultiplier times its level's Buff
					// times its own gacha multiplier.
					multiplier += adjacentBuffTower.TowerSkill.AttackMultiplier * adjacentBuffTower.CurrentTowerUpgrade.Buff * GetTowerGachaLevelMultiplier(adjacentBuffTower);
				}
			}
			UserPlayerSkill towerAttackBuffSkill = GetUserPlayerSkill(PlayerSkillId.TowerAttackBuff);
			if(towerAttackBuffSkill != null && towerAttackBuffSkill.IsUnlocked && towerAttackBuffSkill.Level > 0)
			{
				multiplier += towerAttackBuffSkill.CurrentPlayerSkillUpgrade.Amount;
			}
			UserPlayerSkill gemTowerAttackBuffSkill = GetUserPlayerSkill(PlayerSkillId.GemTowerAttackBuff);
			if(gemTowerAttackBuffSkill != null && gemTowerAttackBuffSkill.IsUnlocked && gemTowerAttackBuffSkill.Level > 0)
			{
				multiplier += gemTowerAttackBuffSkill.CurrentPlayerSkillUpgrade.Amount;
			}
			if(element == TowerSkill.Fire)
			{
				UserPlayerSkill fups = GetUserPlayerSkill(PlayerSkillId.FireDamageBuff);
				if(fups != null && fups.IsUnlocked && fups.Level > 0)
				{
					multiplier += fups.CurrentPlayerSkillUpgrade.Amount;
				}
			}
			else if(element == TowerSkill.Ice)
			{
				UserPlayerSkill iceups = GetUserPlayerSkill(PlayerSkillId.IceDamageBuff);
				if(iceups != null && iceups.IsUnlocked && iceups.Level > 0)
				{
					multiplier += iceups.CurrentPlayerSkillUpgrade.Amount;
				}
			}
			else if(element == TowerSkill.Lightning)
			{
				UserPlayerSkill lightningups = GetUserPlayerSkill(PlayerSkillId.LightningDamageBuff);
				if(lightningups != null && lightningups.IsUnlocked && lightningups.Level > 0)
				{
					multiplier += lightningups.CurrentPlayerSkillUpgrade.Amount;
				}
			}
			multiplier += UserBonusDamage;
			//GachaLevelMultipler
			multiplier += userTowerSlot.UserTower.CurrentTowerGachaLevel.NormalMultiplier - 1;

			UserPlayerSkill doubleTowerAttackSkill = GetUserPlayerSkill(PlayerSkillId.GemDoubleTowerAttack);
			if(doubleTowerAttackSkill != null && doubleTowerAttackSkill.Level > 0)
			{
				return (long)(GetUserTowerBaseAttack(userTowerSlot.UserTower) * multiplier * 2.0f);
			}
			return (long)(GetUserTowerBaseAttack(userTowerSlot.UserTower) * multiplier);
		}

		/// <summary>
		/// Returns only the summed bonus of active adjacent speed buffs, without the base of 1 the
		/// two speed methods below add.
		/// </summary>
		public float GetTowerBuffSpeedBuff(UserTowerSlot userTowerSlot) {
			float multiplier = 0;
			foreach(UserTower adjacentBuffTower in userTowerSlot.BuffTowerList) {
				if (adjacentBuffTower != null && adjacentBuffTower.TowerBuffActive && adjacentBuffTower.TowerSkill.TowerSkillType == TowerSkill.AdjacentSpeedBuff) {
					multiplier += adjacentBuffTower.BuffValue;
				}
			}
			return multiplier;
		}
				
		/// <summary>
		/// Two active buffs of 0.25 on a tower with speed 2 give 2 × 1.5 = 3.
		/// </summary>
		public float GetUserTowerSpeed(UserTowerSlot userTowerSlot) {
			float multiplier = 1;
			foreach(UserTower adjacentBuffTower in userTowerSlot.BuffTowerList) {
				if (adjacentBuffTower != null && adjacentBuffTower.TowerBuffActive && adjacentBuffTower.TowerSkill.TowerSkillType == TowerSkill.AdjacentSpeedBuff) {
					multiplier += adjacentBuffTower.BuffValue;
				}
			}
			return userTowerSlot.UserTower.CurrentTowerUpgrade.Speed * multiplier;
		}
		
		/// <summary>
		/// Applies the same speed buffs to the tower skill's Speed.
		/// </summary>
		public float GetUserTowerSkillSpeed(UserTowerSlot userTowerSlot) {
			float multiplier = 1;
			foreach(UserTower adjacentBuffTower in userTowerSlot.BuffTowerList) {
				if (adjacentBuffTower != null && adjacentBuffTower.TowerBuffActive && adjacentBuffTower.TowerSkill.TowerSkillType == TowerSkill.AdjacentSpeedBuff) {
					multiplier += adjacentBuffTower.BuffValue;
				}
			}
			return userTowerSlot.UserTower.TowerSkill.Speed * multiplier;
		}
		
		/// <summary>
		/// A CriticalChance of 0.2 makes about one hit in five critical.
		/// </summary>
		public bool IsCritical(UserTowerSlot userTowerSlot) {
			float rand = UnityEngine.Random.value;
			return rand <= userTowerSlot.UserTower.CurrentTowerUpgrade.CriticalChance;
		}
		
		/// <summary>
		/// Adds the buff tower to each given slot once; a slot that already lists it is skipped.
		/// </summary>
		public void AddToBuffTowerList(UserTower buffTower, List<UserTowerSlot> userTowerSlotList) {
			foreach(UserTowerSlot userTowerSlot in userTowerSlotList) {
				if (!userTowerSlot.BuffTowerList.Contains(buffTower)) {
					userTowerSlot.BuffTowerList.Add(buffTower);
				}
			}
		}
		
		/// <summary>
		/// Removes the tower from every slot's buff list; each move or removal of a tower calls it.
		/// </summary>
		public void RemoveFromBuffTowerList(UserTower buffTower) {
			foreach(UserTowerSlot userTowerSlot in UserTowerSlotList) {
				if (userTowerSlot.BuffTowerList.Contains(buffTower)) {
					userTowerSlot.BuffTowerList.Remove(buffTower);
				}
			}
		}
		
		// TowerGachaSequenceList
		[Preload]
		public List<TowerGachaSequence> TowerGachaSequenceList {
			get {
				if (_TowerGachaSequenceList == null) {
					_TowerGachaSequenceList = TowerGachaSequenceDao.GetAll().ToList();
				}
				return _TowerGachaSequenceList;
			}
		}
		
		public TowerGachaSequence GetTowerGachaSequence(int sequence) {
			return TowerGachaSequenceList.FirstOrDefault(x => x.Sequence == sequence);
		}

		/// <summary>
		/// Grants one piece of a tower and returns what happened. A paid pull (any currency but
		/// Stone, with a positive amount) is counted in UserStats and charged first. A specific
		/// tower id picks the tower outright, a common Orb pull follows the scripted sequence while
		/// rows remain, and otherwise a weighted draw runs over the towers left after filtering.
		/// </summary>
		public List<GachaInfo> GachaTowerPiece(string currencyType, long currencyAmount, string rarity = Tower.Common, int specificTowerId = 0) {
			if (currencyAmount > 0 && currencyType != "Stone") {
				switch (currencyType) {
				case GeneralConfig.Orb:
					if (rarity == Tower.Common) {
						TapjoyTrackEvent("OrbGachaCount_", 1);
					} else {
						TapjoyTrackEvent("OrbGachaRareCount_", 1);
					}
					break;
				case GeneralConfig.Gem:
					TapjoyTrackEvent("GemGachaEpicCount_", 1);
					break;
				}
				SpendCurrency(currencyType, currencyAmount);
			}
			UserTower gachaUserTower = null;
			TowerGachaSequence towerGachaSequence = null;
			// Read after TapjoyTrackEvent has counted this pull, so the first common orb pull
			// looks up sequence 1.
			towerGachaSequence = GetTowerGachaSequence(UserStats.OrbGachaCount);
			if (specificTowerId > 0) {
				gachaUserTower = GetUserTower(specificTowerId);
				if (currencyType == "Stone" && currencyAmount > 0) {
					gachaUserTower.UltraCurrency -= (int)currencyAmount;
					// Ultra currency never drops below 0: 10 stones paying 15 leave 0.
					if (gachaUserTower.UltraCurrency < 0) {
						gachaUserTower.UltraCurrency = 0;
					}
					UserTowerDao.Save(gachaUserTower);
				}
			} else {
				if (towerGachaSequence != null && currencyType == GeneralConfig.Orb && rarity == Tower.Common) {
					gachaUserTower = GetUserTower(towerGachaSequence.TowerId);
				} else {
					List<Tower> towerList = TowerDict.Values.ToList();

					//Filter which tower get piece
					HashSet<Tower> unAvailableSet = new HashSet<Tower>();
					// Towers of bundles still on sale whose tower is not yet owned leave the draw.
					// userTower.Tower is the same object held in TowerDict, so Remove finds it.
					foreach (UserStoreProductBundle userStoreProductBundle in UserStoreProductBundleList) {
						if (!userStoreProductBundle.Purchased && userStoreProductBundle.RemainTime > 0) {
							UserTower ut = GetUserTower(GetStoreProductBundle(userStoreProductBundle.StoreProductId).TowerId);
							if (ut != null && ut.GachaLevel == 0 && !unAvailableSet.Contains(ut.Tower)) {
								towerList.Remove(ut.Tower);
								unAvailableSet.Add(ut.Tower);
							}
						}
					}
					
					//add back
					UserStoreProductBundle bundle302 = GetUserStoreProductBundle(302);
					UserStoreProductBundle bundle305 = GetUserStoreProductBundle(305);
					if (bundle302 != null && bundle305 != null) {
						UserTower ut = GetUserTower(GetStoreProductBundle(bundle305.StoreProductId).TowerId);
						if (ut != null && unAvailableSet.Contains(ut.Tower)) {
							if (bundle302.StoreProduct.BundleDuration > bundle302.RemainTime || bundle302.Purchased) {
								towerList.Add(ut.Tower);
								unAvailableSet.Remove(ut.Tower);
							}
						}
					}
					
					//remove ultra tower if not collected
					//remove blockGacha towers
					foreach (UserTower ut in UserTowerDict.Values) {
						if (ut.Tower.Rarity == Tower.Ultra) {
							if (!unAvailableSet.Contains(ut.Tower)) {
								towerList.Remove(ut.Tower);
								unAvailableSet.Add(ut.Tower);
							}
						} else if (ut.GachaLevel == 0) {
							//block gacha tower
							if (ut.Tower.BlockGachaType == "FinishMap" || ut.Tower.BlockGachaType == "BundleOrFinishMap") {
								if (!unAvailableSet.Contains(ut.Tower)) {
									towerList.Remove(ut.Tower);
									unAvailableSet.Add(ut.Tower);
								}
							}
						}
					}
					
					//Filter rarity
					if (rarity == Tower.Common) {
						if (GetGeneralConfig(GeneralConfig.OrbGachaUniqueCount) >= UserStats.OrbGachaCount - TowerGachaSequenceList.Count && towerList.Count(x => GetUserTower(x.TowerId).GachaLevel == 0) > 0) {
							towerList = towerList.Where(x => GetUserTower(x.TowerId).GachaLevel == 0).ToList();
						}
					} else if (rarity == Tower.Rare) {
						towerList = towerList.Where(x => x.Rarity == Tower.Rare || x.Rarity == Tower.Epic || x.Rarity == Tower.Legendary).ToList();
					} else if (rarity == Tower.Epic) {
						if (GetGeneralConfig(GeneralConfig.GemGachaUniqueCount) >= UserStats.GemGachaEpicCount && towerList.Count(x => GetUserTower(x.TowerId).GachaLevel == 0 && (x.Rarity == Tower.Epic || x.Rarity == Tower.Legendary)) > 0) {
							towerList = towerList.Where(x => GetUserTower(x.TowerId).GachaLevel == 0 && (x.Rarity == Tower.Epic || x.Rarity == Tower.Legendary)).ToList();
						} else {
							towerList = towerList.Where(x => x.Rarity == Tower.Epic || x.Rarity == Tower.Legendary).ToList();
						}
					}
					
					// Same weighted walk as the Bonusman draw: each tower owns a share of the
					// total GachaWeight.
					float totalWeight = towerList.Sum(x => x.GachaWeight);
					float rand = UnityEngine.Random.value;
					float value = rand * totalWeight;
					
					foreach(Tower tower in towerList) {
						if (value <= tower.GachaWeight) {
							gachaUserTower = GetUserTower(tower.TowerId);
							break;
						}
						value = value - tower.GachaWeight;
					}
				}
			}
			string compensationCurrencyType = string.Empty;
			long compensationCurrencyAmount = 0;
			List<GachaInfo> gachaData = new List<GachaInfo>();
			// A tower with no further gacha level turns the piece into coins according to its
			// rarity.
			if(gachaUserTower.NextTowerGachaLevel == null) {
				GachaTowerCompensation(gachaUserTower.Tower.Rarity, ref compensationCurrencyType, ref compensationCurrencyAmount);
				EarnCurrency(compensationCurrencyType, compensationCurrencyAmount);
				gachaData.Add(new GachaInfo() { 
					UserTower = gachaUserTower, 
					RewardCurrencyType = compensationCurrencyType, 
					RewardCurrencyAmount = compensationCurrencyAmount, 
					IsGachaLevelUp = false 
				});
				Debug.Log("tower " + gachaUserTower.TowerId + " , max level");
			} else {
				bool isLevelUp = false;
				// An Ultra piece fills the whole next level at once, while other pieces add one.
				// Reaching the level's PieceCount raises GachaLevel, resets the pieces and, at
				// level 1, marks the tower new: 4 of 5 pieces plus one gives a level-up with 0
				// pieces.
				if (gachaUserTower.Tower.Rarity == Tower.Ultra) {
					gachaUserTower.PieceCount = gachaUserTower.NextTowerGachaLevel.PieceCount;
				} else {
					gachaUserTower.PieceCount++;
				}
				if (gachaUserTower.PieceCount == gachaUserTower.NextTowerGachaLevel.PieceCount) {
					UpdateTowerGachaLevelInfo(gachaUserTower, gachaUserTower.GachaLevel + 1);
					gachaUserTower.GachaLevel++;
					gachaUserTower.PieceCount = 0;
					isLevelUp = true;
					if (gachaUserTower.GachaLevel == 1) {
						gachaUserTower.IsNew = true;
					}
				}
				UserTowerDao.Save(gachaUserTower);
				gachaData.Add(new GachaInfo() { 
					UserTower = gachaUserTower,
					PieceCount = gachaUserTower.PieceCount, 
					RewardCurrencyType = string.Empty, 
					RewardCurrencyAmount = 0,
					IsGachaLevelUp = isLevelUp 
				});
				if (isLevelUp) {
					if (gachaUserTower.GachaLevel == 1) {
						Debug.Log("tower " + gachaUserTower.TowerId + " , gacha level " + gachaUserTower.GachaLevel + " (new tower)");
					} else {
						Debug.Log("tower " + gachaUserTower.TowerId + " , gacha level " + gachaUserTower.GachaLevel + " (level up)");
					}
				} else {
					Debug.Log("tower " + gachaUserTower.TowerId + " , gacha level " + gachaUserTower.GachaLevel + " , piece " + gachaUserTower.PieceCount + "/" + gachaUserTower.NextTowerGachaLevel.PieceCount);
				}
			}
			// Every pull counts toward SummonCount achievements, compensated pulls included.
			UpdateAchievementAmount("SummonCount");
			return gachaData;
		}

		/// <summary>
		/// Pays coins only; a rarity not listed, such as Ultra, leaves the ref values as they were
		/// passed.
		/// </summary>
		public void GachaTowerCompensation(string rarity, ref string currencyType, ref long currencyAmount) {
			switch (rarity) {
			case Business.Tower.Common:
				currencyType = GeneralConfig.Coin;
				currencyAmount = (long)GetGeneralConfig(GeneralConfig.DuplicateCoinCommon);
				break;
			case Business.Tower.Rare:
				currencyType = GeneralConfig.Coin;
				currencyAmount = (long)GetGeneralConfig(GeneralConfig.DuplicateCoinRare);
				break;
			case Business.Tower.Epic:
				currencyType = GeneralConfig.Coin;
				currencyAmount = (long)GetGeneralConfig(GeneralConfig.DuplicateCoinEpic);
				break;
			case Business.Tower.Legendary:
				currencyType = GeneralConfig.Coin;
				currencyAmount = (long)GetGeneralConfig(GeneralConfig.DuplicateCoinLegendary);
				break;
			}
		}

		private Dictionary<string, int> GrowthTypeMaxLevelDictionary {
			get {
				if (_growthTypeMaxLevelDictionary == null) {
					_growthTypeMaxLevelDictionary = new Dictionary<string, int>();
				}
				return _growthTypeMaxLevelDictionary;
			}
		}
		
		/// <summary>
		/// Caches the highest level found for the growth type; Max throws for a type with no rows.
		/// </summary>
		public int GetMaxLevelByGrowthType(string growType) {
			if (!GrowthTypeMaxLevelDictionary.ContainsKey(growType)) {
				GrowthTypeMaxLevelDictionary[growType] = TowerUpgradeList.Where(x => x.GrowthType == growType).Max(x => x.Level);
			}
			return GrowthTypeMaxLevelDictionary[growType];
		}
		
		/// <summary>
		/// Fills unlocked empty slots with owned, selectable towers not already placed, in the
		/// order Shuffle leaves them, and stops when towers run out.
		/// </summary>
		public void AutoAssignAllTowerSlot() {
			HashSet<int> placedTowerSet = new HashSet<int>();
			List<UserTowerSlot> emptyUserTowerSlotList = new List<UserTowerSlot>();
			foreach (UserTowerSlot userTowerSlot in UserTowerSlotList) {
				if (userTowerSlot.Unlocked && userTowerSlot.UserTower == null) {
					emptyUserTowerSlotList.Add(userTowerSlot);
				} else if (userTowerSlot.UserTower != null) {
					placedTowerSet.Add(userTowerSlot.TowerId);
				}
			}
			List<UserTower> ownedUserTowerList = UserTowerDict.Values.Where(x => x.IsOwned && x.CanSelect && !placedTowerSet.Contains(x.TowerId)).ToList();
			ownedUserTowerList.Shuffle();
			for (int i = 0; i < emptyUserTowerSlotList.Count; ++i) {
				if (i >= ownedUserTowerList.Count) {
					break;
				}
				AssignTower(ownedUserTowerList[i], emptyUserTowerSlotList[i]);
			}
		}
		
		//Tutorial
		#region Tutorial
		[Preload]
		public Dictionary<string, UserTutorial> UserTutorialDict {
			get {
				// Keyed by TutorialName.
				if (_UserTutorialDict == null) {
					_UserTutorialDict = UserTutorialDao.GetAll().ToDictionary(x => x.TutorialName);
				}
				return _UserTutorialDict;
			}
		}
		
		public UserTutorial GetUserTutorial(string tutorialName) {
			if (UserTutorialDict.ContainsKey(tutorialName)) {
				return UserTutorialDict[tutorialName];
			}
			return null;
		}
		
		/// <summary>
		/// Creates a row for each public static field of Tutorial, in the order GetFields returns,
		/// each requiring the one before; existing rows keep their requirement. Until
		/// Wave3LikeBubble is finished, the early game restarts: currencies, wave, time and gacha
		/// counters go back to their initial values and obstacles, towers, slots and tutorials are
		/// cleared. Otherwise a partly started UpgradeSkill set is marked finished.
		/// </summary>
		public void InitUserTutorial() {
			FieldInfo[] fieldList = typeof(Tutorial).GetFields(BindingFlags.Static | BindingFlags.Public);
			string lastTutorialName = string.Empty;
			foreach (FieldInfo fieldInfo in fieldList) {
				// The instance argument is ignored for static fields.
				string tutorialName = fieldInfo.GetValue(this).ToString();
				UserTutorial userTutorial = GetUserTutorial(tutorialName);
				if (userTutorial == null) {
					userTutorial = new UserTutorial() { TutorialName = tutorialName, RequireTutorialName = lastTutorialName, ActionType = UserTutorial.None, Recorded = false };
					UserTutorialDao.Create(userTutorial);
					UserTutorialDict.Add(tutorialName, userTutorial);
				}
				lastTutorialName = tutorialName;
			}

			if (!IsTutorialFinished(Tutorial.Wave3LikeBubble)) {
				UserData.UserCoin = InitialConfig.InitialCoin;
				UserData.UserGem = InitialConfig.InitialGem;
				UserData.UserOrb = InitialConfig.InitialOrb;
				UserData.CurrentWave = 1;
				UserData.GameTime = 0;
				UserDataDao.Save(UserData);

				UserStats.OrbGachaCount = 0;
				UserStats.OrbGachaRareCount = 0;
				UserStats.GemGachaEpicCount = 0;
				UserStatsDao.Save(UserStats);

				foreach (UserObstacle userObstacle in UserObstacleList) {
					userObstacle.Health = 0;
					UserObstacleDao.Save(userObstacle);
				}

				foreach (UserTower userTower in UserTowerDict.Values.Where(x => x.GachaLevel > 0)) {
					userTower.Level = 1;
					userTower.GachaLevel = 0;
					userTower.PieceCount = 0;
					UserTowerDao.Save(userTower);
					UpdateTowerUpgradeInfo(userTower, userTower.Level);
					UpdateTowerGachaLevelInfo(userTower, userTower.GachaLevel);
				}

				foreach (UserTowerSlot userTowerSlot in UserTowerSlotList.Where(x => x.TowerId > 0)) {
					userTowerSlot.TowerId = 0;
					userTowerSlot.UserTower = null;
					UserTowerSlotDao.Save(userTowerSlot);
				}
				foreach (UserTutorial userTutorial in UserTutorialDict.Values.Where(x => x.ActionType != UserTutorial.None)) {
					userTutorial.ActionType = UserTutorial.None;
					UserTutorialDao.Save(userTutorial);
				}
			}
			else {
				IEnumerable<UserTutorial> userTutorialList = UserTutorialDict.Values.Where(x => x.TutorialName.Contains("UpgradeSkill"));
				if (userTutorialList.Any(x => x.ActionType == UserTutorial.Started)) {
					foreach (UserTutorial userTutorial in userTutorialList) {
						userTutorial.ActionType = UserTutorial.Finished;
						UserTutorialDao.Save(userTutorial);
					}
				}
			}
		}
		
		// start TutorialAction Process, return true if tutorial started
		public bool CheckStartTutorial(string tutorialName) {
			// Starts a tutorial that has not begun once its required tutorial is finished, and
			// returns whether it started. The name must exist in UserTutorialDict.
			lock (_tutorialLock) {
				UserTutorial userTutorial = GetUserTutorial(tutorialName);
				if (userTutorial.ActionType == UserTutorial.None) {
					if (string.IsNullOrEmpty(userTutorial.RequireTutorialName) || IsTutorialFinished(userTutorial.RequireTutorialName)) {
						//Start Tutorial
						userTutorial.ActionType = UserTutorial.Started;
						UserTutorialDao.Save(userTutorial);
						return true;
					}
				}
			}
			return false;
		}
		
		// only finish current action of tutorial, no start next action if exist
		public void CheckFinishTutorial(string tutorialName) {
			// Marks the tutorial finished, sends its step event once per row when no cheat was
			// used, then starts the next tutorial in the chain or resumes the wave.
			// CheckStartTutorial takes the same lock inside this one, which works because C# locks
			// are reentrant on one thread.
			lock (_tutorialLock) {
				UserTutorial userTutorial = GetUserTutorial(tutorialName);
				if (userTutorial.ActionType != UserTutorial.Finished) {
					if (!userTutorial.Recorded && !UserStats.UsedCheat) {
						TapjoyService.TrackTutorialEvent("TutorialStep_", userTutorial.UserTutorialId, tutorialName);
					}
					//Finish Tutorial
					userTutorial.Recorded = true;
					userTutorial.ActionType = UserTutorial.Finished;
					UserTutorialDao.Save(userTutorial);
					switch (tutorialName) {
					case Tutorial.Wave1Bubble:
						CheckStartTutorial(Tutorial.Wave1LightBulb);
						break;
					case Tutorial.Wave1LightBulb:
						CheckStartTutorial(Tutorial.Wave1RestoreObstacle);
						break;
					case Tutorial.Wave1OrbBubble:
						CheckStartTutorial(Tutorial.Wave1OrbButton);
						break;
					case Tutorial.Wave1LikeBubble:
						UpdateGameAction("WaveActive");
						break;
					case Tutorial.Wave2Bubble:
						CheckStartTutorial(Tutorial.Wave2LightBulb);
						break;
					case Tutorial.Wave2LightBulb:
						CheckStartTutorial(Tutorial.Wave2UpgradeBubble);
						break;
					case Tutorial.Wave2UpgradeBubble:
						CheckStartTutorial(Tutorial.Wave2OpenEdit);
						break;
					case Tutorial.Wave2LikeBubble:
						UpdateGameAction("WaveActive");
						break;
					case Tutorial.Wave2ExclamationBubble:
						CheckStartTutorial(Tutorial.Wave2SkillLightBulb);
						break;
					case Tutorial.Wave2SkillLightBulb:
						CheckStartTutorial(Tutorial.Wave2SkillBubble);
						break;
					case Tutorial.Wave2SkillBubble:
						CheckStartTutorial(Tutorial.Wave2SkillButton);
						break;
					case Tutorial.Wave3Bubble:
						CheckStartTutorial(Tutorial.Wave3LightBulb);
						break;
					case Tutorial.Wave3LightBulb:
						CheckStartTutorial(Tutorial.Wave3OrbBubble);
						break;
					case Tutorial.Wave3OrbBubble:
						CheckStartTutorial(Tutorial.Wave3OrbButton);
						break;
					case Tutorial.Wave3LikeBubble:
						UpdateGameAction("WaveActive");
						break;
					case Tutorial.UpgradeSkillCoinBubble:
						CheckStartTutorial(Tutorial.UpgradeSkillLightBulb);
						break;
					case Tutorial.UpgradeSkillLightBulb:
						CheckStartTutorial(Tutorial.UpgradeSkillBubble);
						break;
					case Tutorial.UpgradeSkillBubble:
						CheckStartTutorial(Tutorial.UpgradeSkillOpenMenu);
						break;
					case Tutorial.UpgradeSkillLikeBubble:
						UpdateGameAction("WaveActive");
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// After a skill upgrade, marks every UpgradeSkill tutorial finished unless the current
		/// wave is 11, where CompleteWave starts that tutorial.
		/// </summary>
		public void CheckFinishUpgradeSkillTutorial() {
			if (UserData.CurrentWave == 11)
				return;
			
			if (!_finishUpgradeSkillTutorial) {
				foreach (UserTutorial userTutorial in UserTutorialDict.Values.Where(x => x.TutorialName.Contains("UpgradeSkill"))) {
					if (userTutorial.ActionType != UserTutorial.Finished) {
						userTutorial.ActionType = UserTutorial.Finished;
						UserTutorialDao.Save(userTutorial);
					}
				}
				_finishUpgradeSkillTutorial = true;
			}
		}

		public bool IsTutorialStarted(string tutorialName) {
			return GetUserTutorial(tutorialName).ActionType == UserTutorial.Started;
		}
		
		/// <summary>
		/// Defaults to Wave3LikeBubble, the tutorial that the reset and Bonusman checks test.
		/// </summary>
		public bool IsTutorialFinished(string tutorialName = Tutorial.Wave3LikeBubble) {
			return GetUserTutorial(tutorialName).ActionType == UserTutorial.Finished;
		}
		#endregion
		
		//game time process
		public void UpdateGameProgress(float time) {
			// TryEnter skips the update rather than waiting when another thread is inside, and
			// that delta is not added.
			if (Monitor.TryEnter(gameProgressLock)) {
				try {
					_currentGameTime += time;
					UpdateFreeRetryRemainTime();
					UpdateStoreProductBundleRemainTime();
				} finally {
					Monitor.Exit(gameProgressLock);
				}
			}
		}
		
		/// <summary>
		/// Counts the free-retry timer down by one per second of accumulated game time.
		/// LastUpdateTime advances one second at a time to absorb small lags, but after a gap over
		/// 2 seconds it jumps to now. At 10.5 with a last update of 9 it becomes 10; at 15 it
		/// becomes 15, removing only one second. The row is saved when the count reaches a multiple
		/// of 5.
		/// </summary>
		private void UpdateFreeRetryRemainTime() {
			if (UserData.FreeRetryRemainTime > 0 && _currentGameTime - UserData.LastUpdateTime > 1.0f) {
				UserData.LastUpdateTime = (_currentGameTime - UserData.LastUpdateTime) > 2.0f ? _currentGameTime : UserData.LastUpdateTime + 1.0f;
				UserData.FreeRetryRemainTime--;
				if (UserData.FreeRetryRemainTime % 5 == 0) {
					UserDataDao.Save(UserData);
				}
			}
		}
		
		/// <summary>
		/// Same one-second step for the active bundle, saved on even counts and logged when the
		/// count reaches 0.
		/// </summary>
		private void UpdateStoreProductBundleRemainTime() {
			if (_activeUserStoreProductBundle != null && _activeUserStoreProductBundle.RemainTime > 0 && _currentGameTime - _activeUserStoreProductBundle.LastUpdateTime > 1.0f) {
				_activeUserStoreProductBundle.LastUpdateTime = (_currentGameTime - _activeUserStoreProductBundle.LastUpdateTime) > 2.0f ? _currentGameTime : _activeUserStoreProductBundle.LastUpdateTime + 1.0f;
				_activeUserStoreProductBundle.RemainTime--;
				//save every 2 sec
				if (_activeUserStoreProductBundle.RemainTime % 2 == 0) {
					UserStoreProductBundleDao.Save(_activeUserStoreProductBundle);
				}
				if(_activeUserStoreProductBundle.RemainTime <= 0) {
					LogBundle(_activeUserStoreProductBundle.StoreProductId);
				}
			}
		}

		/// <summary>
		/// Ages the free-retry timer and running bundle countdowns by the wall-clock time from
		/// sign-out to now, clamping at 0. A clock set backwards counts as no time. Bundles still
		/// at their full BundleDuration have not started and are left alone.
		/// </summary>
		public void ResumeUpdateGameTime(DateTime signOut, DateTime now, bool fromPause) {
			float pastSeconds = (float)(now - signOut).TotalSeconds;
			if (pastSeconds < 0) {
				pastSeconds = 0;
			}
			
			int remain = 0;
			remain = (int)(UserData.FreeRetryRemainTime - pastSeconds);
			if (remain > 0) {
				UserData.FreeRetryRemainTime = remain;
			} else {
				UserData.FreeRetryRemainTime = 0;
			}
			
			//update ProductBundle remain time
			foreach (UserStoreProductBundle userStoreProductBundle in UserStoreProductBundleList.Where(x => x.RemainTime > 0 && x.RemainTime != x.StoreProduct.BundleDuration)) {
				remain = (int)(userStoreProductBundle.RemainTime - pastSeconds);
				if (remain > 0) {
					userStoreProductBundle.RemainTime = remain;
				} else {
					userStoreProductBundle.RemainTime = 0;
				}
				UserStoreProductBundleDao.Save(userStoreProductBundle);
			}
		}
		
		#region Wave
		/*** ### Wave ### ***/
		// WaveConfig
		[Preload]
		public List<WaveConfig> WaveConfigList {
			get {
				if (_WaveConfigList == null) {
					_WaveConfigList = WaveConfigDao.GetAll().ToList();
				}
				return _WaveConfigList;
			}
		}

		/// <summary>
		/// Linear search by wave and map; null for a wave beyond the config.
		/// </summary>
		public WaveConfig GetWaveConfig(int wave, int mapId) {
			return WaveConfigList.FirstOrDefault(x => x.Wave == wave && x.MapId == mapId);
		}
		
		// RetryConfigList
		[Preload]
		public List<RetryConfig> RetryConfigList {
			get {
				if (_RetryConfigList == null) {
					_RetryConfigList = RetryConfigDao.GetAll().ToList();
				}
				return _RetryConfigList;
			}
		}
		
		/// <summary>
		/// Picks the row for the current retry count. A free row (GemCost 0) is replaced by the
		/// first paid row when there is no ads service or an ad is available, and the count jumps
		/// to that row's RetryCount and is saved. A count past every row uses the last row.
		/// </summary>
		public RetryConfig GetCurrentRetryConfig() {
			RetryConfig retryConfig = RetryConfigList.FirstOrDefault(x => x.RetryCount == UserData.RetryCount);
			if (retryConfig != null) {
				if (retryConfig.GemCost == 0) {
					if (AdsService == null || AdsService.HasAds(VELTEVEXApplicationDetails.CurrentDetails.DefaultAdZoneKey)) {
						retryConfig = RetryConfigList.First(x => x.GemCost > 0);
						UserData.RetryCount = retryConfig.RetryCount;
						UserDataDao.Save(UserData);
					}
				}
				return retryConfig;
			} 
			return RetryConfigList.Last();
		}
		
		// EnemyWave
		[Preload]
		private Dictionary<string, List<EnemyWave>> EnemyWaveDictionary {
			get {
				// Groups every enemy wave row by EnemyType. The property is private but still
				// preloaded, because the preload list includes non-public properties.
				if (_enemyWaveDictionary == null) {
					_enemyWaveDictionary = new Dictionary<string, List<EnemyWave>>();
					var enemyWaveList = EnemyWaveDao.GetAll();
					foreach (EnemyWave enemyWave in enemyWaveList) {
						if (!_enemyWaveDictionary.ContainsKey(enemyWave.EnemyType)) {
							_enemyWaveDictionary[enemyWave.EnemyType] = new List<EnemyWave>();
						}
						_enemyWaveDictionary[enemyWave.EnemyType].Add(enemyWave);
					}
				}
				return _enemyWaveDictionary;
			}
		}
		
		public List<EnemyWave> GetEnemyWaveList(string enemyType) {
			if (EnemyWaveDictionary.ContainsKey(enemyType)) {
				return EnemyWaveDictionary[enemyType];
			}
			return null;
		}
		
		/// <summary>
		/// Filters the type's rows to one map and wave: null when the type has no rows, and an
		/// empty list when the wave has none.
		/// </summary>
		public List<EnemyWave> GetEnemyWaveList(string enemyType, int mapId, int wave) {
			List<EnemyWave> enemyWaveList = GetEnemyWaveList(enemyType);
			if (enemyWaveList != null) {
				return enemyWaveList.Where(x => x.MapId == mapId && x.Wave == wave).ToList();
			}
			return null;
		}

		public EnemyWave GetEnemyWave(string enemyType, int mapId, int wave, int enemyId) {
			var enemyWaveList = GetEnemyWaveList(enemyType, mapId, wave);
			if (enemyWaveList != null) {
				return enemyWaveList.FirstOrDefault(x => x.EnemyId == enemyId);
			}
			return null;
		}

		/// <summary>
		/// Searches every enemy type for rows on the same map and wave whose SummonerId is the
		/// summoner's enemy id.
		/// </summary>
		public List<EnemyWave> GetSummonEnemyWaveList(EnemyWave summonerEnemyWave) {
			List<EnemyWave> summonEnemyWaveList = new List<EnemyWave>();
			foreach(List<EnemyWave> enemyWaveList in EnemyWaveDictionary.Values) {				
				foreach (EnemyWave enemyWave in enemyWaveList.Where(x => x.MapId == summonerEnemyWave.MapId && x.Wave == summonerEnemyWave.Wave && x.SummonerId == summonerEnemyWave.EnemyId)) {
					summonEnemyWaveList.Add(enemyWave);
				}
			}
			return summonEnemyWaveList;
		}

		/// <summary>
		/// Counts against the current map and wave, not the row passed in; Retry and SelectMap
		/// reset these counts.
		/// </summary>
		public void UpdateHeroEnemyCollectCount(EnemyWave enemyWave) {
			UserWave userWave = GetUserWave(UserData.CurrentMapId, UserData.CurrentWave);
			userWave.HeroEnemyCollectCount++;
			UserWaveDao.Save(userWave);
		}
		
		public void UpdateSpecialEnemyCollectCount(EnemyWave enemyWave) {
			UserWave userWave = GetUserWave(UserData.CurrentMapId, UserData.CurrentWave);
			userWave.SpecialEnemyCollectCount++;
			UserWaveDao.Save(userWave);
		}
		
		/// <summary>
		/// A drop of 10 coins with a 0.5 coin buff and the double-drop skill pays (int)(10 × 1.5 ×
		/// 2) = 30; the cast drops any fraction.
		/// </summary>
		public void EnemyEarnCoin(EnemyWave enemyWave) {
			float bonus = 1f + UserBonusEarnCoin;
			int skillBonus = 1;
			UserPlayerSkill userPlayerSkill = GetUserPlayerSkill(PlayerSkillId.GemDoubleCoinDrop);
			if (userPlayerSkill != null && userPlayerSkill.Level > 0) {
				skillBonus = 2;
			}
			EarnCoin((int)(enemyWave.CoinDropAmount * bonus * skillBonus));
		}

		/// <summary>
		/// A drop chance of 0.3 pays OrbDropAmount on about 30% of kills.
		/// </summary>
		public int GetEnemyEarnOrb(EnemyWave enemyWave) {
			float rand = UnityEngine.Random.value;
			if (rand <= enemyWave.OrbDropChance) {
				return enemyWave.OrbDropAmount;
			}
			return 0;
		}
		
		/// <summary>
		/// A successful roll pays 1 gem, or 2 with GemDoubleGemDrop; no amount field of the wave is
		/// read.
		/// </summary>
		public int GetEnemyEarnGem(EnemyWave enemyWave) {
			float rand = UnityEngine.Random.value;
			if (rand <= enemyWave.GemDropChance) {
				int skillBonus = 1;
				UserPlayerSkill userPlayerSkill = GetUserPlayerSkill(PlayerSkillId.GemDoubleGemDrop);
				if (userPlayerSkill != null && userPlayerSkill.Level > 0) {
					skillBonus = 2;
				}
				return skillBonus;
			}
			return 0;
		}
		
		/// <summary>
		/// Power stones drop only on Element maps.
		/// </summary>
		public int GetEnemyEarnPowerStone(EnemyWave enemyWave) {
			int powerStoneDrop = 0;
			if (enemyWave.PowerStoneDrop > 0) {
				Map map = GetMap(enemyWave.MapId);
				if (map != null && map.MapType == Map.Element) {
					powerStoneDrop = enemyWave.PowerStoneDrop;
				}
			}
			return powerStoneDrop;
		}
		
		// UserWaveList
		[Preload]
		public List<UserWave> UserWaveList {
			get {
				if (_UserWaveList == null) {
					_UserWaveList = new List<UserWave>(UserWaveDao.GetAll().ToList());
				}
				return _UserWaveList;
			}
		}

		public UserWave GetUserWave(int mapId, int wave) {
			return UserWaveList.FirstOrDefault(x => x.MapId == mapId && x.Wave == wave);
		}
		
		/// <summary>
		/// Creates one user row per WaveConfig row, starting with no completions.
		/// </summary>
		public void InitUserWave() {
			foreach (WaveConfig waveConfig in WaveConfigList) {
				UserWave userWave = GetUserWave(waveConfig.MapId, waveConfig.Wave);
				if (userWave == null) {
					userWave = new UserWave() { Wave = waveConfig.Wave, MapId = waveConfig.MapId, CompleteCount = 0, HeroEnemyCollectCount = 0, SpecialEnemyCollectCount = 0};
					UserWaveDao.Create(userWave);
					UserWaveList.Add(userWave);
				}
			}
		}
		
		/// <summary>
		/// Runs when the current wave is won, under _waveLock. It counts the completion, reports a
		/// first clear and the leaderboard score, plans the next Bonusman wave and summons an NPC
		/// if one is due. It then advances the wave or finishes the map, restarts play, rechecks
		/// skill unlocks, counts down bonuses and credits the CompleteWave achievement.
		/// </summary>
		public void CompleteWave() {
			lock (_waveLock) {
				UserWave userWave = GetUserWave(UserData.CurrentMapId, UserData.CurrentWave);
				userWave.CompleteCount++;
				UserWaveDao.Save(userWave);
				if (userWave.CompleteCount == 1) {
					TapjoyTrackEvent("HighestWaveCompleted_", UserData.CurrentMapId, userWave.Wave);
					SubmitLeaderboardScore();
				}
				//for Element map, no Bonusman
				Map map = GetMap(UserData.CurrentMapId);
				if (map != null && map.MapType == Map.Element) {
					UserData.NextBonusmanWave = 0;
				} else {
					//Update next Bonusman ad wave, set 0 for not summon
					if (UserData.CurrentWave % 5 == 1) {
						if (!IsTutorialFinished(Tutorial.Wave3LikeBubble)) {
							UserData.NextBonusmanWave = 0;
						} else {
							UserData.NextBonusmanWave = UserData.CurrentWave + UnityEngine.Random.Range(0, 4);
						}
					}
				}
				
				//check summon businessman
				WaveConfig waveConfig = GetWaveConfig(UserData.CurrentWave, UserData.CurrentMapId);
				bool summonNpc = false;
				// A salesman wave takes priority over the Bonusman, which also needs an available
				// ad. Either visit puts the game into the waiting-for-NPC state.
				if ((waveConfig.SalesmanAppear || CheatForceSalesman) && !(CheatForceBonusman)) {
					UpdateGameAction(VELTEVEX.Business.UserData.ActionWaitForNpc);
					summonNpc = UpdateSalesmanAction(Business.UserSalesman.Come);
				} else if ((UserData.NextBonusmanWave == UserData.CurrentWave && AdsService.HasAds(VELTEVEXApplicationDetails.CurrentDetails.DefaultAdZoneKey)) || CheatForceBonusman) {
					UpdateGameAction(VELTEVEX.Business.UserData.ActionWaitForNpc);
					summonNpc = UpdateBonusmanAction(Business.Bonusman.Come);
				}
				
				// The end of the map is tested with the step added: with a last wave of 30,
				// completing wave 30, or wave 26 with a step of 5, completes the map instead of
				// advancing.
				if (UserData.CurrentWave + CheatWaveIncrement > WaveConfigList.Where(x => x.MapId == UserData.CurrentMapId).Max(x => x.Wave)) {
					UserMap userMap = GetUserMap(UserData.CurrentMapId);
					userMap.CompleteCount++;
					UserMapDao.Save(userMap);
					UpdateGameAction(VELTEVEX.Business.UserData.ActionFinishMap);
				} else {
					UserData.CurrentWave += CheatWaveIncrement;
				}
				
				UserData.RetryCount = 0;

				UserDataDao.Save(UserData);

				// Play resumes unless an NPC came, the map ended or a tutorial starts. Through the
				// && chain, Wave2Bubble is tried only when the earlier tests pass, and Wave3Bubble
				// only when Wave2Bubble did not start. Wave 11 gives the UpgradeSkill tutorial the
				// same chance.
				if (!summonNpc && UserData.ActionType != VELTEVEX.Business.UserData.ActionFinishMap && !CheckStartTutorial(Business.Tutorial.Wave2Bubble) && !CheckStartTutorial(Business.Tutorial.Wave3Bubble)) {
					if (UserData.CurrentWave == 11) {
						if (!CheckStartTutorial(Business.Tutorial.UpgradeSkillCoinBubble)) {
							UpdateGameAction("WaveActive");
						}
					} else {
						UpdateGameAction("WaveActive");
					}
				}

				foreach (UserPlayerSkill userPlayerSkill in UserPlayerSkillList.Where(x => x.PlayerSkill.UnlockWave > 0)) {
					UpdatePlayerSkillLocked(userPlayerSkill);
				}

				// A bonus with RemainWave 3 expires at the end of the third completed wave.
				foreach (UserBonus userBonus in UserBonusList) {
					if (userBonus.RemainWave > 0) {
						userBonus.RemainWave--;
						if (userBonus.RemainWave == 0) {
							RemoveUserBonus(userBonus);
						}
					}
				}
				UpdateAchievementAmount("CompleteWave");
			}
		}
		
		/// <summary>
		/// Reads the current wave, so it reports first-clear orbs only while that wave's
		/// CompleteCount is still 0, that is, before CompleteWave runs for it.
		/// </summary>
		public long GetClearWaveEarnOrb() {
			UserWave userWave = GetUserWave(UserData.CurrentMapId, UserData.CurrentWave);
			if (userWave.CompleteCount == 0) {
				return GetWaveConfig(UserData.CurrentWave, UserData.CurrentMapId).FirstClearEarnOrb;
			}
			return 0;
		}
		
		/// <summary>
		/// The collect counts cleared belong to the map being left, so they are reset before
		/// CurrentMapId changes. The run then restarts at wave 1 of the new map with no damage or
		/// retries, the map is marked played and every tower becomes selectable again.
		/// </summary>
		public void SelectMap(int mapId) {
			//reset CollectCount if playing endless
			foreach (UserWave userWave in UserWaveList.Where(x => x.MapId == UserData.CurrentMapId)) {
				userWave.HeroEnemyCollectCount = 0;
				userWave.SpecialEnemyCollectCount = 0;
				UserWaveDao.Save(userWave);
			}
			
			UserData.TotalDamage = 0;
			UserData.RetryCount = 0;
			UserData.CurrentMapId = mapId;
			UserData.CurrentWave = 1;
			
			UserMap userMap = GetUserMap(mapId);
			if (userMap != null && !userMap.Played) {
				userMap.Played = true;
				UserMapDao.Save(userMap);
			}

			foreach(UserTower userTower in UserTowerDict.Values) {
				userTower.CanSelect = true;
			}
			UpdateGameAction(VELTEVEX.Business.UserData.ActionTowerSetup);
			UserDataDao.Save(UserData);
		}
		#endregion

		/// <summary>
		/// Submits the kill count only when the social service is ready and no cheat was used.
		/// </summary>
		public void SubmitLeaderboardScore() {
			if (SocialService.Inited && !UserStats.UsedCheat) {
				SocialService.ReportLeaderBoardScore("LEADERBOARD_ID_PLACEHOLDER", UserStats.EnemyKillCount);
			}
		}
		
		// force show businessman/salesman
		public bool CheatForceBonusman {
			get {
				return _CheatForceBonusman;
			}
		}
		
		/// <summary>
		/// Forcing the Bonusman and forcing the salesman exclude each other: turning one on turns
		/// the other off.
		/// </summary>
		public void ToggleForceBonusmanNextWave() {
			if (!_CheatForceBonusman) {
				_CheatForceBonusman = true;
				_CheatForceSalesman = false;
			} else {
				_CheatForceBonusman = false;
			}
		}
		
		public bool CheatForceSalesman {
			get {
				return _CheatForceSalesman;
			}
		}
		
		public void ToggleForceSalesmanNextWave() {
			if (!_CheatForceSalesman) {
				_CheatForceSalesman = true;
				_CheatForceBonusman = false;
			} else {
				_CheatForceSalesman = false;
			}
		}
		
		public bool CheatForceSalemanBundle {
			get {
				return _CheatForceSalemanBundle;
			}
		}
		
		/// <summary>
		/// The bundle cheat also forces the salesman, so CompleteWave summons the salesman, whose
		/// Come step checks IsShowSellerBundle; it also turns the Bonusman off.
		/// </summary>
		public void ToggleForceSalesmanBundleNextWave() {
			if (!_CheatForceSalemanBundle) {
				_CheatForceSalemanBundle = true;
				_CheatForceBonusman = false;
			} else {
				_CheatForceSalemanBundle = false;
			}
			_CheatForceSalesman = _CheatForceSalemanBundle;
		}
		
		public bool CheatForceKnomes {
			get {
				return _CheatForceKnomes;
			}
		}
		
		public void ToggleForceKnomesNextWave() {
			_CheatForceKnomes = !_CheatForceKnomes;
		}

		public int CheatWaveIncrement {
			get {
				return _CheatWaveIncrement;
			}
		}

		/// <summary>
		/// Cycles the wave step through 1, 5, 10 and 20, then back to 1.
		/// </summary>
		public void ToggleCheatWaveIncrement() {
			if (_CheatWaveIncrement == 1) {
				_CheatWaveIncrement = 5;
			} else if (_CheatWaveIncrement == 5) {
				_CheatWaveIncrement = 10;
			} else if (_CheatWaveIncrement == 10) {
				_CheatWaveIncrement = 20;
			} else {
				_CheatWaveIncrement = 1;
			}
		}

		public bool CheatBuyIAP {
			get {
				return _CheatBuyIAP;
			}
		}
		
		public void ToggleCheatBuyIAP() {
			_CheatBuyIAP = !_CheatBuyIAP;
		}
	}
}
