/*
 * Areas come in blocks: achievements, bonuses, database commits and stats, currencies and waves,
 * config, enemies, events, text, maps, obstacles, the two NPCs, player skills, store bundles,
 * towers, tutorials, wave data and, last, cheat toggles. Several areas pair a Can... check with
 * the action it guards, such as CanSpendGem and SpendGem, or CanCollectUserAchievementReward and
 * CollectUserAchievementReward. Collections are exposed as get-only properties, while changes go
 * through methods.
 */
using System;
using System.Collections.Generic;
using Melsatra;
using VELTEVEX.Business;

namespace VELTEVEX.Services
{
    /// <summary>
    /// What views, managers and services reach of the player's save and the master data, through
    /// SC.Resolve&lt;IUserService&gt;(). UserService implements it; members follow its order.
    /// </summary>
    public interface IUserService
    {
        List<UserAchievement> UserAchievementList { get; }
        /// <summary>
        /// amount defaults to 1, so a call with only the type counts one more of it.
        /// </summary>
        void UpdateAchievementAmount(string achievementType, long amount = 1);
        bool CanCollectUserAchievementReward(UserAchievement userAchievement);
        void CollectUserAchievementReward(UserAchievement userAchievement);
        float UserBonusDamage { get; }
        /// <summary>
        /// bonusType is a string of the kind Bonus.BonusType holds, such as Bonus.DamageBuff.
        /// </summary>
        UserBonus GetUserBonus(string bonusType);
        void AddUserBonus(Bonus bonus);
        void ResetConnection();
        void CommitUnitOfWork();
        void CommitDatabase();
        /// <summary>
        /// previousVersion is the list MTDSQLiteDatabaseService.CheckVersion returned at start. The
        /// refund amounts are ref, so the method can hand coin and gem totals back through the
        /// caller's variables.
        /// </summary>
        void AppUpdateHandle(IList<int> previousVersion, ref long refundCoin, ref long refundGem);
        UserStats UserStats { get; }
        void MarkUsedCheat();
        void EnableGameSpeed();
        void UpdateEnemyKillCount(int count);
        void EnableSellerBundleShow();
        void UpdateFBLogin();
        bool CanShowFBLoginInWhatsnew();
        /// <summary>
        /// The optional values default to 1, 0 and an empty type, so a call with only the event
        /// name passes value 1.
        /// </summary>
        void TapjoyTrackEvent(string tapjoyEvent, int value = 1, int value2 = 0, string type = "");
        void LogBundle(int storeProductId);
        UserData UserData { get; }
        bool CanShareFBPost();
        void UpdateFBShare(int count);
        void UpdateSignOutTime();
        /// <summary>
        /// currencyType takes currency names such as GeneralConfig.Coin, Gem, Orb or PowerStone,
        /// the same strings CurrencyIcon turns into sprite names.
        /// </summary>
        bool CanSpendCurrency(string currencyType, long amount);
        void SpendCurrency(string currencyType, long amount);
        void EarnCurrency(string currencyType, long amount);
        void EarnCoin(long amount);
        bool CanSpendGem(long amount);
        void SpendGem(long amount);
        void EarnGem(long amount);
        void EarnOrb(long amount);
        void EarnPowerStone(long amount);
        void LoseWave();
        void Retry(int retryWave, bool waveBonus = false);
        void RefreshFreeRetryCooldown();
        void IncrementInviteCount();
        void UpdateGameAction(string actionType);
        /// <summary>
        /// key is one of GeneralConfig's key constants.
        /// </summary>
        float GetGeneralConfig(string key);
        int GetPowerStoneMaxLevel();
        int GetRemoveTowerCount(bool firstWave);
        float GetSlotDamageRatio(string key);
        Enemy GetEnemy(int enemyId);
        ObservableDictionary<int, UserEnemy> UserEnemyDict { get; }
        UserEnemy GetUserEnemy(int enemyId);
        UserEnemy GetPrevEnemy(UserEnemy userEnemy);
        UserEnemy GetNextEnemy(UserEnemy userEnemy);
        void UnlockUserEnemy(UserEnemy userEnemy);
        void ReadUserEnemy(UserEnemy userEnemy);
        bool IsTargetEnemySkill(string enemySkillType);
        /// <summary>
        /// rateType corresponds to Event.EnemyRateType, the ultra enemy rate type an event uses;
        /// mapId defaults to 0.
        /// </summary>
        UltraEnemyRate GetUltraEnemyRate(int rateType, int mapId = 0);
        UserEvent GetUserEvent(int eventId);
        UserEvent GetCanSummonEventTower();
        void UpdateUltraStoneAndCaught(int eventId, int stone, int caught);
        string CurrentLanguage { get; }
        void SetLanguage(string language);
        string GetTowerText(string towerTextType, int towerId);
        /// <summary>
        /// enemyTextType selects the kind of text, as EnemyText.EnemyTextType does; enemyId
        /// defaults to 0.
        /// </summary>
        string GetEnemyText(string enemyTextType, int enemyId = 0);
        string GetUIText(string uiTextName);
        string GetOtherText(string otherTextType, int referenceId);
        Map GetMap(int mapId);
        MapGroup GetMapGroup(int groupId);
        UserMap GetUserMap(int mapId);
        void CheckUpdateWaveRecord();
        bool CanPowerStoneShow();
        UserObstacle GetUserObstacle(int slot);
        void SetUserObstacleHealth(UserObstacle userObstacle, int health);
        void RemoveUserObstacle(UserObstacle userObstacle);
        long GetRankReward(string mapLevel, long damage);
        UserBonusman UserBonusman { get; }
        /// <summary>
        /// Unlike most actions here, this one answers a bool; noAds defaults to false.
        /// </summary>
        bool UpdateBonusmanAction(string actionType, bool noAds = false);
        void WatchAdsUserBonusman();
        UserSalesman UserSalesman { get; }
        bool UpdateSalesmanAction(string actionType);
        List<UserPlayerSkill> UserPlayerSkillList { get; }
        UserPlayerSkill GetUserPlayerSkill(int playerSkillId);
        UserPlayerSkill GetNextWaveUnlockPlayerSkill();
        void UpgradeUserPlayerSkill(UserPlayerSkill userPlayerSkill);
        void UseUserPlayerSkillByCurrency(UserPlayerSkill userPlayerSkill);
        void RestoreObstacle();
        /// <summary>
        /// referenceId defaults to 0 for skills that need no reference.
        /// </summary>
        void ActivatePlayerSkill(UserPlayerSkill userPlayerSkill, int referenceId = 0);
        void SelectUserPlayerSkill(UserPlayerSkill userPlayerSkill);
        void UpdatePlayerSkill(UserPlayerSkill userPlayerSkill);
        bool CanUpgradeUnlockedPlayerSkill();
        List<StoreProduct> StoreProductList { get; }
        StoreProduct GetStoreProductBySku(string sku);
        StoreProductBundle GetStoreProductBundle(int storeProductId);
        UserStoreProductBundle GetAvailableUserStoreProductBundleOld();
        UserStoreProductBundle GetAvailableUserStoreProductBundle();
        void EarnUserStoreProductBundle(StoreProduct storeProduct);
        void EarnUserStoreProductSellerBundle(StoreProduct storeProduct);
        void EarnStoreProductPackageBundle(StoreProduct storeProduct);
        StoreProduct GetSellerStoreProduct();
        void CheatNextStarterBundle();
        List<UserTowerSlot> UserTowerSlotList { get; }
        UserTowerSlot GetUserTowerSlot(UserTower userTower);
        Tower GetTower(int towerId);
        List<TowerUpgrade> TowerUpgradeList { get; }
        float GetTowerGachaLevelMultiplier(UserTower userTower);
        ObservableDictionary<int, UserTower> UserTowerDict { get; }
        UserTower GetUserTower(int towerId);
        UserTower GetPrevTower(UserTower userTower);
        UserTower GetNextTower(UserTower userTower);
        void UpgradeTower(UserTower userTower);
        long GetUpgradePowerStoneCost(UserTower ut);
        bool TowerHaveNextLevel(UserTower userTower);
        void UpdateTowerUpgradeInfo(UserTower userTower, int level);
        void UpdateTowerGachaLevelInfo(UserTower userTower, int gachaLevel);
        void ReadTower(UserTower userTower);
        bool CanAssignUserTower();
        void AssignTower(UserTower userTower, UserTowerSlot userTowerSlot);
        bool CanUpgradeAssignedTower();
        void RemoveTower(UserTowerSlot userTowerSlot);
        void RemoveAllTower();
        long GetUserTowerBaseAttack(UserTower ut);
        /// <summary>
        /// element takes an Element constant; Element.GetElementAttRatio gives 2, 1 or 0.5 for a
        /// pair of elements, e.g. Fire on Ice gives 2.
        /// </summary>
        long GetUserTowerAttack(UserTowerSlot userTowerSlot, string element);
        float GetTowerBuffSpeedBuff(UserTowerSlot userTowerSlot);
        float GetUserTowerSpeed(UserTowerSlot userTowerSlot);
        float GetUserTowerSkillSpeed(UserTowerSlot userTowerSlot);
        bool IsCritical(UserTowerSlot userTowerSlot);
        void AddToBuffTowerList(UserTower buffTower, List<UserTowerSlot> userTowerSlotList);
        /// <summary>
        /// rarity defaults to Tower.Common and specificTowerId to 0.
        /// </summary>
        List<GachaInfo> GachaTowerPiece(string currencyType, long currencyAmount, string rarity = Tower.Common, int specificTowerId = 0);
        void AutoAssignAllTowerSlot();
        Dictionary<string, UserTutorial> UserTutorialDict { get; }
        UserTutorial GetUserTutorial(string tutorialName);
        bool CheckStartTutorial(string tutorialName);
        void CheckFinishTutorial(string tutorialName);
        bool IsTutorialStarted(string tutorialName);
        /// <summary>
        /// Called with no argument, it checks Tutorial.Wave3LikeBubble.
        /// </summary>
        bool IsTutorialFinished(string tutorialName = Tutorial.Wave3LikeBubble);
        void UpdateGameProgress(float time);
        void ResumeUpdateGameTime(DateTime signOut, DateTime now, bool fromPause);
        List<WaveConfig> WaveConfigList { get; }
        WaveConfig GetWaveConfig(int wave, int mapId);
        RetryConfig GetCurrentRetryConfig();
        /// <summary>
        /// The overloads narrow step by step: by enemy type alone, then by type, map and wave, and
        /// GetEnemyWave below narrows to one enemy id.
        /// </summary>
        List<EnemyWave> GetEnemyWaveList(string enemyType);
        List<EnemyWave> GetEnemyWaveList(string enemyType, int mapId, int wave);
        EnemyWave GetEnemyWave(string enemyType, int mapId, int wave, int enemyId);
        /// <summary>
        /// This takes the summoning enemy's own EnemyWave row.
        /// </summary>
        List<EnemyWave> GetSummonEnemyWaveList(EnemyWave summonerEnemyWave);
        void UpdateHeroEnemyCollectCount(EnemyWave enemyWave);
        void UpdateSpecialEnemyCollectCount(EnemyWave enemyWave);
        void EnemyEarnCoin(EnemyWave enemyWave);
        int GetEnemyEarnOrb(EnemyWave enemyWave);
        int GetEnemyEarnGem(EnemyWave enemyWave);
        int GetEnemyEarnPowerStone(EnemyWave enemyWave);
        UserWave GetUserWave(int mapId, int wave);
        void CompleteWave();
        long GetClearWaveEarnOrb();
        void SelectMap(int mapId);
        void SubmitLeaderboardScore();
        /// <summary>
        /// Each cheat flag has no setter here; it is read through its property and changed only
        /// through the Toggle method that follows it.
        /// </summary>
        bool CheatForceBonusman { get; }
        void ToggleForceBonusmanNextWave();
        bool CheatForceSalesman { get; }
        void ToggleForceSalesmanNextWave();
        bool CheatForceSalemanBundle { get; }
        void ToggleForceSalesmanBundleNextWave();
        bool CheatForceKnomes { get; }
        void ToggleForceKnomesNextWave();
        /// <summary>
        /// Unlike the other cheat flags, this one is an int, though it is also changed through a
        /// Toggle method.
        /// </summary>
        int CheatWaveIncrement { get; }
        void ToggleCheatWaveIncrement();
        bool CheatBuyIAP { get; }
        void ToggleCheatBuyIAP();
    }
}
