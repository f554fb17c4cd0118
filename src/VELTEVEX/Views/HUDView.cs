/*
 * Drives the in-game HUD: it keeps currency, wave, buff, starter-bundle, game-speed, auto and
 * event widgets in step with the user and service data, and routes button clicks to the panels
 * owned by ViewManager. Init must run first: it resolves optional services, picks the starter
 * bundle and buff objects, registers weak property subscriptions through AddDisposable, and then
 * calls each handler once so the widgets match current values. Update polls the back key and the
 * event countdown every frame, and FixedUpdate spins the bundle background. InitIAP attaches
 * purchase callbacks that grant rewards and show alerts. OnTutorialUpdate decides, from tutorial
 * progress, which of the gacha, bundle, invite and skip controls are visible.
 */
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Services;
using VELTEVEX.Business;
using DG.Tweening;
using VELTEVEX.Models;
using Melsatra;
using System;
using System.Collections.Generic;

namespace VELTEVEX.Views {
	public class HUDView: BaseUIView {
		/// <summary>
		/// Gates the spin in FixedUpdate; OnBundleButtonClick clears it and nothing here sets it
		/// back, so after one click the background stays still.
		/// </summary>
		private bool _bundleRotateBg = true;
		/// <summary>
		/// Resolved with TryResolve in Init and left null when the service isn't registered; the
		/// Tapjoy and AppsFlyer calls check for null before use.
		/// </summary>
		private TapjoyService _tapjoyService = null;
		private AppsFlyerService _appsFlyerService = null;
		public UserData UserData { get; set; }
		/// <summary>
		/// Fetched in Init; the buff handlers and RefreshLanguage read RemainWave without a null
		/// check, so they need Init to have run.
		/// </summary>
		public UserBonus DamageBuff { get; set; }
		public UserBonus EarnCoinBuff { get; set; }
		/// <summary>
		/// Null when no bundle is available; the purchase and timer subscriptions are only made for
		/// a non-null bundle.
		/// </summary>
		public UserStoreProductBundle UserStoreProductBundle { get; set; }
		public GameObject UIContainer;
		public CanvasGroup GachaButton;
		public GameObject GachaNotice;
		public CanvasGroup OtherUIContainer;
		public Text GemText;
		public Text OrbText;
		public Button CurrentWaveButton;
		public Image CurrentWaveBg;
		public Text CurrentWaveText;
		public CanvasGroup DamageBuffContainer;
		public Text DamageBuffText;
		public CanvasGroup EarnCoinBuffContainer;
		public Text EarnCoinBuffText;
		public GameObject AchievementNotice;
		public Text EnemyCountText;
		// starter button
		public CanvasGroup BundleButton;
		public Image BundleIcon;
		public GameObject BundleRotateBg;
		public Text BundleRemainTimeText;
		public Button GameSpeedButton;
		public Text GameSpeedText;
		public GameObject GameSpeed1;
		public GameObject GameSpeed2;
		public Image AutoButton;
		public Text AutoText;
		public GameObject BtnEvent;
		public Text EventRemainTimeText;
		public GameObject EventRemainTimeBg;
		public GameObject PowerStoneContainer;
		public Text PowerStoneText;
		public GameObject DamageButton;
		public Image DamageBg;
		public Text CurrentDamageText;
		public GameObject BtnFBInvite;
		public Image ImageFBInviteGlow;
		public Button SkipTutorialButton;
		public Button WaveProgressButton;
		public Text WaveProgressText;
		public Button CompleteWaveButton;
		public Button LoseWaveButton;

		/// <summary>
		/// Id of the last event seen running, or 0 for none. It outlives the event ending while the
		/// user's summonable event tower still belongs to it, which keeps the event button up so
		/// the end panel can open.
		/// </summary>
		private int _lastOnEvent;
		/// <summary>
		/// Last countdown value written to the text, so Update reformats only when the whole-second
		/// value changes.
		/// </summary>
		private long _lastEventRemainTime;
		/// <summary>
		/// AssignStarterBundle runs before OnTutorialUpdate because the tutorial pass reads
		/// UserStoreProductBundle to decide whether the bundle button appears.
		/// </summary>
		public void Init () {
			Melsatra.SC.TryResolve<TapjoyService>(out _tapjoyService);
			Melsatra.SC.TryResolve<AppsFlyerService>(out _appsFlyerService);
			UserData = UserService.UserData;
			AssignStarterBundle();
			DamageBuff = UserService.GetUserBonus("DamageBuff");
			EarnCoinBuff = UserService.GetUserBonus("EarnCoinBuff");
			// Each lambda names the property watched and the method that runs when it changes;
			// AddDisposable hands the subscription to the base view for release.
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserData, () => UserData.UserGem, OnUserGemChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserData, () => UserData.UserOrb, OnUserOrbChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserData, () => UserData.UserPowerStone, OnUserPowerStoneChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, int>(UserData, () => UserData.CurrentMapId, OnCurrentMapIdChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, string>(UserData, () => UserData.ActionType, OnActionTypeChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, bool>(UserData, () => UserData.HasAchievementReward, OnHasAchievementRewardChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserBonus, int>(DamageBuff, () => DamageBuff.RemainWave, OnDamageBuffChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserBonus, int>(EarnCoinBuff, () => EarnCoinBuff.RemainWave, OnEarnCoinBuffChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserStats, bool>(UserService.UserStats, () => UserService.UserStats.EnabledGameSpeed, RefreshGameSpeedButton));
			AddDisposable(PropertyWeakSubscription.Subscribe<ServerEventService, bool>(ServerEventService, () => ServerEventService.EventOn, OnEventOnChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserData, () => UserData.TotalDamage, OnTotalDamageChanged));
			// These direct calls fill the widgets with current values, since the subscriptions
			// above are tied to later changes.
			RefreshGameSpeedButton();
			RefreshAutoButton();
			OnUserGemChanged();
			OnUserOrbChanged();
			OnUserPowerStoneChanged();
			OnCurrentMapIdChanged();
			OnActionTypeChanged();
			OnHasAchievementRewardChanged();
			OnDamageBuffChanged();
			OnEarnCoinBuffChanged();
			OnEventOnChanged();
			UpdateCurrentWaveText();
			UpdatePowerStoneContianer();
			InitIAP();
			Debug.Log("unique identifier: " + SystemInfo.deviceUniqueIdentifier);
			OnTutorialUpdate();
			RefreshLanguage();
		}

		/// <summary>
		/// Visibility comes entirely from UserService.CanPowerStoneShow; it is called from Init and
		/// can be called again from outside.
		/// </summary>
		public void UpdatePowerStoneContianer() {
			PowerStoneContainer.gameObject.SetActive(UserService.CanPowerStoneShow());
		}

		/// <summary>
		/// Common.CanLogIapBundle chooses between the newer and older bundle lookup. The icon
		/// sprite name is built from the product id, so id 3 loads "icon_starter_pack_3". The
		/// remaining-time handler is called once at the end to fill the timer text at once.
		/// </summary>
		public void AssignStarterBundle() {
			if (Common.CanLogIapBundle()) {
				UserStoreProductBundle = UserService.GetAvailableUserStoreProductBundle();
			} else {
				UserStoreProductBundle = UserService.GetAvailableUserStoreProductBundleOld();
			}
			if (UserStoreProductBundle != null) {
				BundleIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_starter_pack_" + UserStoreProductBundle.StoreProductId);
				BundleIcon.SetNativeSize();
				AddDisposable(PropertyWeakSubscription.Subscribe<UserStoreProductBundle, bool>(UserStoreProductBundle, () => UserStoreProductBundle.Purchased, OnStoreProductBundlePurchasedChanged));
				AddDisposable(PropertyWeakSubscription.Subscribe<UserStoreProductBundle, int>(UserStoreProductBundle, () => UserStoreProductBundle.RemainTime, OnStoreProductBundleRemainTimeChanged));
				OnStoreProductBundleRemainTimeChanged();
			}
		}

		/// <summary>
		/// Only hides; a Purchased value going back to false does not show the button again.
		/// </summary>
		public void OnStoreProductBundlePurchasedChanged() {
			if (UserStoreProductBundle.Purchased) {
				BundleButton.gameObject.SetActive(false);
				BundleRotateBg.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// The text is always updated; when the time reaches zero or below, the button and its
		/// spinning background are hidden.
		/// </summary>
		public void OnStoreProductBundleRemainTimeChanged() {
			BundleRemainTimeText.text = Converters.UnitTimerText(UserStoreProductBundle.RemainTime, true, 2);
			if (UserStoreProductBundle.RemainTime <= 0) {
				BundleButton.gameObject.SetActive(false);
				BundleRotateBg.gameObject.SetActive(false);
			}
		}

		public void OnTotalDamageChanged() {
			CurrentDamageText.text = Converters.ShortDamageNumber(UserData.TotalDamage);
		}

		public void OnUserGemChanged() {
			GemText.text = Converters.ShortenNumberText(UserData.UserGem);
		}

		public void OnUserOrbChanged() {
			OrbText.text = Converters.ShortenNumberText(UserData.UserOrb);
			// The gacha notice shows when the user holds at least the GachaOrb config cost in
			// orbs; the config value is cast to int before the check.
			GachaNotice.SetActive(UserService.CanSpendCurrency("Orb", (int)UserService.GetGeneralConfig("GachaOrb")));
		}

		public void OnUserPowerStoneChanged() {
			PowerStoneText.text = Converters.ShortenNumberText(UserData.UserPowerStone);
		}

		/// <summary>
		/// Reads map 1, not the current map, so the wave button and its ButtonScale are enabled
		/// only after map 1 has been completed at least once; the map change just triggers the
		/// recheck.
		/// </summary>
		public void OnCurrentMapIdChanged() {
			UserMap firstUserMap = UserService.GetUserMap(1);
			CurrentWaveButton.enabled = firstUserMap.CompleteCount > 0;
			CurrentWaveButton.GetComponent<ButtonScale>().enabled = firstUserMap.CompleteCount > 0;
		}

		/// <summary>
		/// WaveActive prepares and starts the wave; FinishMap shows the finish panel and saves to
		/// Facebook, logging only the result. Other action types change nothing here.
		/// </summary>
		public void OnActionTypeChanged() {
			if (UserData.ActionType == "WaveActive") {
				UpdateCurrentWaveText();
				Map map = UserService.GetMap(UserData.CurrentMapId);
				// Towers are reassigned only on Element maps after the first wave, so CurrentWave
				// 1 skips this and wave 2 runs it: auto mode fills all slots and refreshes buffs,
				// and manual mode opens edit mode for the player.
				if (map != null && map.MapType == "Element" && UserData.CurrentWave > 1) {
					if (UserData.EnableAuto) {
						UserService.AutoAssignAllTowerSlot();
						ViewManager.TowerListView.RefreshTowerBuff();
					} else {
						ViewManager.MainMenuView.OnOpenEditButtonClick();
					}
				}
				// The damage button and the damage total appear only on Element maps.
				DamageButton.SetActive(map != null && map.MapType == "Element");
				OnTotalDamageChanged();
				RefreshAutoButton();
				ViewManager.MapView.StartWave();
				ViewManager.CheckResumeGame();
			} else if (UserData.ActionType == "FinishMap") {
				ViewManager.ShowFinishMapPanel();
				FacebookService.SaveData((bool success) => {
					Debug.Log("save facebook in finish map success:" + success);
				});
			}
		}

		/// <summary>
		/// map.MapLevel is read without a null check, so CurrentMapId must resolve to a map. Normal
		/// selects "banner_wave" and Hard selects "banner_wave_hard" for both the wave and damage
		/// banners; any other level keeps the current sprites, while the wave number is always
		/// rewritten.
		/// </summary>
		public void UpdateCurrentWaveText() {
			Map map = UserService.GetMap(UserData.CurrentMapId);
			Sprite newBg = null;
			bool hasLevel = false;
			if (map.MapLevel == "Normal") {
				newBg = ViewManager.UIAtlas.GetSprite("banner_wave");
				hasLevel = true;
			} else if (map.MapLevel == "Hard") {
				newBg = ViewManager.UIAtlas.GetSprite("banner_wave_hard");
				hasLevel = true;
			}
			if (hasLevel) {
				CurrentWaveBg.sprite = newBg;
				DamageBg.sprite = newBg;
			}
			CurrentWaveText.text = UserData.CurrentWave.ToString();
		}

		public void OnHasAchievementRewardChanged() {
			AchievementNotice.SetActive(UserData.HasAchievementReward);
		}

		/// <summary>
		/// With waves left, a hidden container is shown at alpha 0 and faded in over 0.2 s.
		/// SetUpdate(true) lets the DOTween tween ignore Time.timeScale. Amount 0.5 is shown as
		/// "50". With no waves left, the fade-out starts only from full opacity and deactivates the
		/// object when it completes.
		/// </summary>
		public void OnDamageBuffChanged() {
			if (DamageBuff.RemainWave > 0) {
				if (!DamageBuffContainer.gameObject.activeSelf) {
					DamageBuffContainer.gameObject.SetActive(true);
					DamageBuffContainer.alpha = 0;
					DamageBuffContainer.DOFade(1, 0.2f).SetUpdate(true);
				}
				DamageBuffText.text = string.Format(UserService.GetUIText("DamageBonusText"), (DamageBuff.Amount * 100).ToString());
			} else if (DamageBuffContainer.alpha == 1) {
				DamageBuffContainer.DOFade(0, 0.2f).SetUpdate(true).OnComplete(() => {
					DamageBuffContainer.gameObject.SetActive(false);
				});
			}
		}

		public void OnEarnCoinBuffChanged() {
			if (EarnCoinBuff.RemainWave > 0) {
				if (!EarnCoinBuffContainer.gameObject.activeSelf) {
					EarnCoinBuffContainer.gameObject.SetActive(true);
					EarnCoinBuffContainer.alpha = 0;
					EarnCoinBuffContainer.DOFade(1, 0.2f).SetUpdate(true);
				}
				// The shown number is Amount plus one, so Amount 1 is shown as 2.
				EarnCoinBuffText.text = string.Format(UserService.GetUIText("CoinBonusText"), EarnCoinBuff.Amount + 1);
			} else if (EarnCoinBuffContainer.alpha == 1) {
				EarnCoinBuffContainer.DOFade(0, 0.2f).SetUpdate(true).OnComplete(() => {
					EarnCoinBuffContainer.gameObject.SetActive(false);
				});
			}
		}

		/// <summary>
		/// The shake is turned on only when the button goes from hidden to shown with speed
		/// enabled; OnGameSpeedButtonClick turns it off. Speed 2 shows the GameSpeed2 icon and the
		/// text "2x".
		/// </summary>
		public void RefreshGameSpeedButton() {
			if (!GameSpeedButton.gameObject.activeSelf && UserService.UserStats.EnabledGameSpeed) {
				GameSpeedButton.GetComponent<ShakeObject>().enabled = true;
			}
			GameSpeedButton.gameObject.SetActive(UserService.UserStats.EnabledGameSpeed);
			GameSpeed1.gameObject.SetActive(ViewManager.GameSpeed == 1);
			GameSpeed2.gameObject.SetActive(ViewManager.GameSpeed == 2);
			GameSpeedText.text = ViewManager.GameSpeed.ToString() + "x";
		}

		public void RefreshAutoButton() {
			UserMap userMap = UserService.GetUserMap(UserData.CurrentMapId);
			// Auto is offered only on an Element map the user has completed at least once; the
			// sprite and text colour always follow EnableAuto, even while the button is hidden.
			AutoButton.gameObject.SetActive(userMap != null && userMap.Map.MapType == "Element" && userMap.CompleteCount > 0);
			if (UserData.EnableAuto) {
				AutoButton.sprite = ViewManager.UIAtlas.GetSprite("icon_auto_on");
				AutoText.color = GameColor.AutoOn;
			} else {
				AutoButton.sprite = ViewManager.UIAtlas.GetSprite("icon_auto_off");
				AutoText.color = GameColor.AutoOff;
			}
		}

		/// <summary>
		/// When the event is on, its id is stored. When it is off, the stored id is kept only if
		/// the user's summonable event tower has that same event id, and otherwise it is reset to
		/// 0.
		/// </summary>
		public void OnEventOnChanged() {
			if (ServerEventService.EventOn) {
				_lastOnEvent = ServerEventService.EventId;
			} else {
				if (_lastOnEvent > 0) {
					UserEvent userEvent = UserService.GetCanSummonEventTower();
					if (userEvent == null || userEvent.EventId != _lastOnEvent) {
						_lastOnEvent = 0;
					}
				}
			}
			// only show event button when user finish the tutorial
			BtnEvent.gameObject.SetActive(_lastOnEvent > 0 && UserService.IsTutorialFinished("Wave3LikeBubble"));
			// The countdown background is hidden while the event waits to start, and Update shows
			// it again once the wait ends. One specific enemy id switches the button to the
			// icon_event2 sprite.
			if (BtnEvent.gameObject.activeSelf) {
				if (ServerEventService.IsEventWaitingStart()) {
					EventRemainTimeBg.SetActive(false);
				}
				Image eventImage = BtnEvent.GetComponent<Image>();
				if (ServerEventService.EnemyId == 44) {
					eventImage.sprite = ViewManager.UIAtlas.GetSprite("icon_event2");
				} else {
					eventImage.sprite = ViewManager.UIAtlas.GetSprite("icon_event");
				}
			}
		}

		/// <summary>
		/// While the event runs, the first click shows the how-to panel and opens the main panel
		/// from its callback; the PlayerPrefs key marks that first view so later clicks go straight
		/// to the main panel. After the event ends, a stored id opens the end panel, and closing it
		/// reruns OnEventOnChanged so the button can drop.
		/// </summary>
		public void OnBtnEventClick() {
			if (ServerEventService.EventOn) {
				if (PlayerPrefs.HasKey("first_event_how")) {
					ViewManager.SpEventMainPanelView.Show();
					ViewManager.SpEventMainPanelView.Init(null);
				} else {
					PlayerPrefs.SetInt("first_event_how", 1);
					ViewManager.SpEventHowPanelView.Show();
					ViewManager.SpEventHowPanelView.Init(() => {
						ViewManager.SpEventMainPanelView.Show();
						ViewManager.SpEventMainPanelView.Init(null);
					});
				}
			} else {
				if (_lastOnEvent > 0) {
					ViewManager.SpEventEndPanelView.Show();
					ViewManager.SpEventEndPanelView.Init(UserService.GetUserEvent(_lastOnEvent), () => {
						OnEventOnChanged();
					});
				}
			}
		}

		private void Update () {
			// UserData is set in Init, so the back key is ignored until Init has run.
			if (Input.GetKeyUp(KeyCode.Escape) && UserData != null) {
				ViewManager.BackButtonClick();
			}
			if (BtnEvent.gameObject.activeSelf) {
				if (ServerEventService != null && !ServerEventService.IsEventWaitingStart()) {
					if (!EventRemainTimeBg.gameObject.activeSelf) {
						EventRemainTimeBg.gameObject.SetActive(true);
					}
					// The remaining time is polled each frame but written only when it changes,
					// and the long is cast to int for the formatter.
					long seconds = ServerEventService.GetEventRemainTime();
					if (_lastEventRemainTime != seconds) {
						_lastEventRemainTime = seconds;
						EventRemainTimeText.text = Converters.UnitTimerText((int)_lastEventRemainTime, true, 2);
					}
				}
			}
		}

		/// <summary>
		/// The HUD is hidden in edit, tower-setup and none modes and shown in every other mode.
		/// </summary>
		public void UpdateUIContainer() {
			if (ViewManager.IsEditMode || ViewManager.IsTowerSetupMode || ViewManager.IsNoneMode) {
				UIContainer.SetActive(false);
			} else {
				UIContainer.SetActive(true);
			}
		}

		public void OnCurrentWaveButtonClick() {
			ViewManager.SelectMapPanelView.Init(true);
			ViewManager.SelectMapPanelView.Show();
		}

		public void OnAchievementButtonClick() {
			// The achievement, setting and gacha buttons ignore clicks while the wave is lost.
			if (UserService.UserData.ActionType == "WaveLose") {
				return;
			}
			SoundManager.PlayButtonGeneral();
			ViewManager.AchievementPanelView.Show();
			ViewManager.AchievementPanelView.Init();
		}

		public void OnSettingButtonClick() {
			if (UserService.UserData.ActionType == "WaveLose") {
				return;
			}
			SoundManager.PlayButtonGeneral();
			ViewManager.SettingPanelView.Show();
			ViewManager.SettingPanelView.Init();
		}

		public void OnGachaButtonClick() {
			if (UserService.UserData.ActionType == "WaveLose") {
				return;
			}
			SoundManager.PlayOpenTowerGachaPanel();
			ViewManager.TowerGachaPanelView.Show();
			ViewManager.TowerGachaPanelView.Init(true);
		}

		/// <summary>
		/// Opening the bundle panel also stops the background spin for good by clearing
		/// _bundleRotateBg.
		/// </summary>
		public void OnBundleButtonClick() {
			SoundManager.PlayButtonGeneral();
			ViewManager.StoreProductBundlePanelView.Show();
			ViewManager.StoreProductBundlePanelView.Init(UserStoreProductBundle);
			BundleRotateBg.gameObject.SetActive(false);
			_bundleRotateBg = false;
		}

		/// <summary>
		/// Toggles between 1 and 2, and any other value becomes 1. ViewManager.CheckResumeGame is
		/// called before the button is redrawn with the new speed.
		/// </summary>
		public void OnGameSpeedButtonClick() {
			GameSpeedButton.GetComponent<ShakeObject>().enabled = false;
			if (ViewManager.GameSpeed == 1) {
				ViewManager.GameSpeed = 2;
			} else {
				ViewManager.GameSpeed = 1;
			}
			ViewManager.CheckResumeGame();
			RefreshGameSpeedButton();
		}

		public void OnAutoButtonClick() {
			UserData.EnableAuto = !UserData.EnableAuto;
			RefreshAutoButton();
		}

		/// <summary>
		/// When the user is not logged in, the login flow runs first and the invite panel opens
		/// from its callback only if login succeeded.
		/// </summary>
		public void OnBtnInviteClick() {
			if (FacebookService.IsLoggedIn) {
				ViewManager.FBInviteFriendPanelView.Show();
				ViewManager.FBInviteFriendPanelView.Init();
			} else {
				ViewManager.ShowFBLogin(false, () => {
					if (FacebookService.IsLoggedIn) {
						ViewManager.FBInviteFriendPanelView.Show();
						ViewManager.FBInviteFriendPanelView.Init();
					}
				});
			}
		}

		/// <summary>
		/// Turns the background by -0.5 degrees each fixed step, which comes to 25 degrees per
		/// second at Unity's 0.02 s step.
		/// </summary>
		public void FixedUpdate() {
			if (_bundleRotateBg && BundleButton.gameObject.activeSelf) {
				BundleRotateBg.transform.localEulerAngles = new Vector3(0, 0, BundleRotateBg.transform.localEulerAngles.z - 0.5f);
			}
		}

		/// <summary>
		/// Without a registered IAPService, no purchase callbacks are attached.
		/// </summary>
		public void InitIAP() {
			IAPService iapService = null;
			Melsatra.SC.TryResolve<IAPService>(out iapService);
			if (iapService != null) {
				// storeProduct is used without a null check here, so every purchasable sku must
				// resolve through GetStoreProductBySku. The Facebook purchase log is skipped in
				// cheat-enabled builds.
				iapService.AddPurchaseSuccessAction((productId, transactionId, receipt) => {
					StoreProduct storeProduct = UserService.GetStoreProductBySku(productId);
					if (!VELTEVEXApplicationDetails.CurrentDetails.EnableCheat) {
						Dictionary<string, object> dictionary = new Dictionary<string, object>();
						dictionary["sku"] = storeProduct.Sku;
						dictionary["price"] = storeProduct.PurchaseCost;
						FacebookService.LogPurchase(storeProduct.PurchaseCost, dictionary);
					}
					// Bundle grants close the bundle panel, and when the alert is dismissed they
					// open edit mode if a tower can be assigned.
					if (storeProduct.ProductType == "Bundle") {
						ViewManager.StoreProductBundlePanelView.Close();
						ViewManager.StorePanelView.IsPurchasing = false;
						UserService.EarnUserStoreProductBundle(storeProduct);
						ViewManager.AlertPanelView.Show();
						ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), true, () => {
							if (UserService.CanAssignUserTower()) {
								ViewManager.MainMenuView.OnOpenEditButtonClick();
							}
						});
					} else if (storeProduct.ProductType == "SellerBundle") {
						ViewManager.StorePanelView.IsPurchasing = false;
						UserService.EarnUserStoreProductSellerBundle(storeProduct);
						ViewManager.AlertPanelView.Show();
						ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), true, () => {
							SoundManager.PlayButtonGeneral();
							UserService.UpdateSalesmanAction("Leave");
						});
					} else if (storeProduct.ProductType == "PackageBundle") {
						UserService.EarnStoreProductPackageBundle(storeProduct);
						ViewManager.AlertPanelView.Show();
						ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), false, null);
						ViewManager.StorePanelView.IsPurchasing = false;
						ViewManager.CurrencyStorePanelView.Close();
					} else {
						// Product types not matched below get no reward panel, but still clear the
						// purchasing flag and close the currency store.
						if (storeProduct.ProductType == "GameSpeed") {
							UserService.EnableGameSpeed();
							ViewManager.AlertPanelView.Show();
							ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), false, null);
						} else if (storeProduct.ProductType == "Coin"
							|| storeProduct.ProductType == "Gem"
							|| storeProduct.ProductType == "Orb"
							|| storeProduct.ProductType == "PowerStone") {
							ViewManager.EarnPanelView.Show();
							ViewManager.EarnPanelView.Init(storeProduct.ProductType, (long)storeProduct.Amount, false, (Action)null);
						} else if (storeProduct.ProductType == "Stone") {
							ViewManager.EarnPanelView.Show();
							ViewManager.EarnPanelView.Init(storeProduct.EventId, (int)storeProduct.Amount, false, (Action)null);
						}
						ViewManager.StorePanelView.IsPurchasing = false;
						ViewManager.CurrencyStorePanelView.Close();
					}
					// Tapjoy tracking runs after every successful purchase branch when the service
					// exists.
					if (_tapjoyService != null) {
						_tapjoyService.TrackIAP(storeProduct.Sku, storeProduct.Amount, transactionId, null);
					}
				});
				// The detail callback sends AppsFlyer validation with currency "USD", quantity "1"
				// and the cost as revenue text; it is skipped when the service or the product is
				// missing.
				iapService.AddPurchaseSuccessDetailAction((product) => {
					StoreProduct storeProduct = UserService.GetStoreProductBySku(product.definition.id);
					if (_appsFlyerService != null && storeProduct != null) {
						// Track Iap
						_appsFlyerService.ValidateIap(new AppsFlyerService.TrackIapEventParams() {
							Product = product,
							Currency = "USD",
							Quantity = "1",
							Revenue = storeProduct.PurchaseCost.ToString(),
							Sku = storeProduct.Sku
						});
					}
				});
				// On a failed purchase the reason is logged, an alert is shown and the purchasing
				// flag is cleared.
				iapService.AddPurchaseFailAction((productId, reason) => {
					Debug.Log("purchase fail reason: " + reason);
					ViewManager.AlertPanelView.Show();
					ViewManager.AlertPanelView.Init(UserService.GetUIText("PurchaseFailText"), false, null);
					ViewManager.StorePanelView.IsPurchasing = false;
				});
			}
		}

		public void OnTutorialUpdate() {
			// The gacha button is usable once either orb-button tutorial has started or
			// Wave3LikeBubble is finished; otherwise it is transparent and can't be clicked.
			if (UserService.IsTutorialStarted("Wave1OrbButton") || UserService.IsTutorialStarted("Wave3OrbButton") || UserService.IsTutorialFinished("Wave3LikeBubble")) {
				GachaButton.DOFade(1, 0.2f).SetUpdate(true);
				GachaButton.interactable = true;
			} else {
				GachaButton.alpha = 0;
				GachaButton.interactable = false;
			}
            if (UserService.IsTutorialFinished("Wave1LikeBubble")) {
                OtherUIContainer.DOFade(1, 0.2f).SetUpdate(true);
            } else {
                OtherUIContainer.alpha = 0;
            }
            // The bundle button needs a bundle with time left, not yet purchased, and the
            // Wave3LikeBubble tutorial finished; showing it also asks ServerEventService to
            // refresh from the server.
            if (UserStoreProductBundle != null && UserStoreProductBundle.RemainTime > 0 && !UserStoreProductBundle.Purchased && UserService.IsTutorialFinished("Wave3LikeBubble")) {
				BundleButton.alpha = 0;
				BundleButton.gameObject.SetActive(true);
				BundleButton.DOFade(1, 0.2f).SetUpdate(true);
				ServerEventService.RefreshFromServer();
			} else {
				BundleButton.gameObject.SetActive(false);
			}
			if (UserService.IsTutorialFinished("Wave3LikeBubble")) {
				BtnFBInvite.SetActive(true);
				ImageFBInviteGlow.gameObject.SetActive(true);
				// The glow turns 90 degrees every 2 s at linear speed, adding each turn to the
				// last, with -1 loops so it never stops.
				ImageFBInviteGlow.rectTransform.DORotate(new Vector3(0, 0, 90), 2, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true);
            } else {
				BtnFBInvite.SetActive(false);
				ImageFBInviteGlow.gameObject.SetActive(false);
			}
			// The skip-tutorial button exists only in cheat-enabled builds and only before
			// Wave3LikeBubble is finished.
			SkipTutorialButton.gameObject.SetActive(!UserService.IsTutorialFinished("Wave3LikeBubble") && VELTEVEXApplicationDetails.CurrentDetails.EnableCheat);
		}

		public void OnWaveProgressButtonClick() {
			UserService.ToggleCheatWaveIncrement();
			// The label shows the new cheat step, so an increment of 5 reads "+5 wave".
			WaveProgressText.text = "+" + UserService.CheatWaveIncrement.ToString() + " wave";
		}

		/// <summary>
		/// Works only during an active wave: it clears the enemies, completes the wave, then
		/// rebuilds the standby enemy view.
		/// </summary>
		public void OnCompleteWaveButtonClick() {
			if (UserData.ActionType == "WaveActive") {
				ViewManager.MapView.ClearEnemyWave(true);
				UserService.CompleteWave();
				ViewManager.MapView.InitUpdateStandbyEnemyView();
			} else {
				Debug.LogWarning("complete wave only after wave started");
			}
		}

		/// <summary>
		/// Works only during an active wave, records the loss before clearing the enemies, and then
		/// shows the lose panel.
		/// </summary>
		public void OnLoseWaveButtonClick() {
			if (UserData.ActionType == "WaveActive") {
				UserService.LoseWave();
				ViewManager.MapView.ClearEnemyWave(true);
				ViewManager.ShowLoseWavePanel();
			} else {
				Debug.LogWarning("lose wave only after wave started");
			}
		}

		/// <summary>
		/// Detaches the tutorial list's subscriptions before editing tutorials. Every tutorial is
		/// then marked Finished and saved, except names containing "UpgradeSkill". The intro is
		/// removed, a missing player is spawned and obstacles at zero health are restored. After
		/// the wave is set active and the HUD and menu tutorial state refresh, the list is updated
		/// with Wave3LikeBubble and subscribed again.
		/// </summary>
		public void OnSkipTutorialButtonClick() {
			ViewManager.TutorialListView.ClearDisposables();
			foreach (UserTutorial userTutorial in UserService.UserTutorialDict.Values) {
				if (userTutorial.TutorialName.Contains("UpgradeSkill")) {
					continue;
				}
				userTutorial.ActionType = "Finished";
				UserTutorialDao.Save(userTutorial);
			}
			if (ViewManager.IntroPanelView != null) {
				Destroy(ViewManager.IntroPanelView.gameObject);
			}
			if (ViewManager.MapView.PlayerView == null) {
				ViewManager.MapView.SpawnPlayer();
			}
			ViewManager.MapView.PlayTreasureChestAnimation("Idle");
			foreach (ObstacleView obstacle in ViewManager.MapView.ObstacleViewList) {
				if (obstacle.UserObstacle.Health == 0) {
					obstacle.TriggerRestoreObstacle(true);
				}
			}
			UserService.UpdateGameAction("WaveActive");
			ViewManager.HUDView.OnTutorialUpdate();
			ViewManager.MainMenuView.OnTutorialUpdate();
			ViewManager.TutorialListView.UpdateTutorial(UserService.GetUserTutorial("Wave3LikeBubble"));
			ViewManager.TutorialListView.Subscribe();
			SoundManager.PlayMusic("background_music");
		}

		/// <summary>
		/// Rewrites the buff texts with the format strings of the current language, only for buffs
		/// that still have waves left, before the base class refresh.
		/// </summary>
		public override void RefreshLanguage() {
			// to update language changed through setting panel
			if (DamageBuff.RemainWave > 0) {
				DamageBuffText.text = string.Format(UserService.GetUIText("DamageBonusText"), (DamageBuff.Amount * 100).ToString());
			}
			if (EarnCoinBuff.RemainWave > 0) {
				EarnCoinBuffText.text = string.Format(UserService.GetUIText("CoinBonusText"), EarnCoinBuff.Amount + 1);
			}
			base.RefreshLanguage();
		}
	}
}
