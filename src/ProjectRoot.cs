/*
 * Builds the running game in one coroutine. It reads the application details from a Resources text
 * asset, opens the database and checks its version, then registers the database, the inspector-set
 * managers and each service in SC. It waits for the user service to preload before it fills the
 * user data and starts the services and managers. On a first launch, once the cloud service is up,
 * an iCloud save is offered through the cloud action panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Melsatra;
using Melsatra.AdsService;
using Melsatra.Data;
using Melsatra.iCloudService;
using Melsatra.SocialPlatformService.FacebookService;
using UnityEngine;
using UnityEngine.SceneManagement;
using VELTEVEX.Managers;
using VELTEVEX.Services;

/// <summary>
/// The scene's root object "ProjectRoot": its Start sets the game going, in the order the parts
/// need each other (database, services, user data, then the views); on quit it saves.
/// </summary>
public class ProjectRoot : MonoBehaviour
{
    /// <summary>
    /// Assigned in the inspector. Start calls ViewManager before the preload and calls each
    /// manager's Init near its end, so none may be left empty.
    /// </summary>
    public ViewManager ViewManager;
    public UpdateManager UpdateManager;
    public SoundManager SoundManager;
    public CharacterManager CharacterManager;
    public EffectManager EffectManager;
    public PopoverManager PopoverManager;

    /// <summary>
    /// Set once in Start. ResetGame disconnects it before its file is deleted.
    /// </summary>
    public MTDSQLiteDatabaseService Database { get; private set; }

    private NotificationService _notificationService;

    private IEnumerator Start()
    {
        // This comes first because CheckVersion below reads the application version from it.
        ApplicationDetails.CurrentDetails = JsonUtility.FromJson<VELTEVEXApplicationDetails>(Resources.Load<TextAsset>("ApplicationDetails").text);

        Database = new MTDSQLiteDatabaseService();
        Database.Connect();
        // The returned version list is kept and handed only to ViewManager.Init, the last step,
        // after all user data is loaded.
        IList<int> previousVersion = Database.CheckVersion(ApplicationDetails.CurrentDetails.ApplicationVersion);
        SC.Register(Database);
        // SC keys by the type argument, so the unit of work is found only as IUnitOfWork and the
        // user service only as IUserService.
        SC.Register<IUnitOfWork>(Database.UnitOfWork);

        UserService userService = new UserService();
        SC.Register<IUserService>(userService);
        SC.Register(ViewManager);
        SC.Register(UpdateManager);
        SC.Register(SoundManager);
        SC.Register(CharacterManager);
        SC.Register(EffectManager);
        SC.Register(PopoverManager);
        // Among these services only AdsService goes in under an interface; the rest are keyed by
        // their own class, as the Resolve calls below expect.
        SC.Register<IAdsService>(new AdsService());
        SC.Register(new AppsFlyerService());
        SC.Register(new TapjoyService());
        SC.Register(new SocialService());
        SC.Register(new IAPService());
        SC.Register(new CloudService());
        SC.Register(new ServerMailService());
        SC.Register(new ServerEventService());
        SC.Register(new VeltevexFacebookService());

        // The loading screen goes up before the yield, so it shows during the preload.
        ViewManager.UpdateToSafeRegion();
        ViewManager.InitLoadingScreen();
        // Start waits here; nothing after this line runs until the preload coroutine has finished.
        yield return StartCoroutine(userService.PreloadAsync());

        userService.InitUserAchievement();
        userService.InitUserData();
        userService.InitUserBonus();
        userService.InitUserMap();
        userService.InitUserWave();
        userService.InitUserEnemy();
        userService.InitUserEvent();
        userService.InitUserObstacle();
        userService.InitUserPlayerSkill();
        userService.InitUserStoreProductBundle();
        userService.InitUserTower();
        userService.InitUserTowerSlot();
        userService.InitUserTutorial();
        userService.InitLanguage();
        // firstLaunch is read once here, and both the cloud callback and UpdateManager.Init use
        // this value.
        bool firstLaunch = userService.CheckFirstLaunch();
        userService.ResetMapAtStart();

        SoundManager.Init();
        SC.Resolve<IAPService>().Init(userService);
        SC.Resolve<TapjoyService>().Init();
        SC.Resolve<VeltevexFacebookService>().Init(new FBService(), null);
        SC.Resolve<ServerEventService>().Init();
        SC.Resolve<ServerMailService>().Init(Database.Connection);
        CloudService cloudService = SC.Resolve<CloudService>();
        // A cloud save is fetched only when the cloud service started and this is a first launch,
        // so a returning player is not offered a restore here.
        cloudService.Init(inited =>
        {
            if (inited && firstLaunch)
            {
                cloudService.GetDatabaseFromCloud(OfferCloudRestore);
            }
        });
        SocialService socialService = SC.Resolve<SocialService>();
        if (socialService.CanInitAtBegin())
        {
            socialService.Init();
        }
        _notificationService = new NotificationService();
        _notificationService.Init(userService, VELTEVEXApplicationDetails.CurrentDetails.OneSignalInfo.AppId, VELTEVEXApplicationDetails.CurrentDetails.OneSignalInfo.GoogleProjectId);
        UpdateManager.Init(firstLaunch);

        // The view managers start last, and ViewManager.Init, which gets the version list, runs
        // after the other managers' Init.
        ViewManager.ShowSpawnPoolParentViews();
        CharacterManager.Init();
        EffectManager.Init();
        PopoverManager.Init();
        ViewManager.Init(previousVersion);
    }

    /// <summary>
    /// A new player with a save in iCloud is asked whether to start from it.
    /// </summary>
    private void OfferCloudRestore(iCloudStoreData data)
    {
        // A null save means there is nothing to restore, so no panel opens.
        if (data == null)
        {
            return;
        }
        // The panel callback gets the player's answer: yes restores the database from this save,
        // and no only closes the panel.
        ViewManager.CloudActionPanelView.Init(true, restore =>
        {
            if (restore)
            {
                SC.Resolve<CloudService>().RestoreDatabaseFromCloud(data);
            }
            else
            {
                ViewManager.CloudActionPanelView.Close();
            }
        });
        ViewManager.CloudActionPanelView.Show();
    }

    private void OnApplicationQuit()
    {
        UpdateManager.QuitGame();
    }

    /// <summary>
    /// Starts over from an empty save: the database file and PlayerPrefs go, and the scene loads
    /// again.
    /// </summary>
    public void ResetGame()
    {
        // Disconnect first, so the open connection no longer holds the file that File.Delete
        // removes next.
        Database.Disconnect();
        File.Delete(SQLiteDatabaseService.DatabasePath);
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(0);
    }
}
