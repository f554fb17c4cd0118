/*
 * Drives one tower slot on the map: it shows the slot's tower or empty state, finds enemies to
 * target, plays attack and skill animations, and applies enemy debuffs. Init binds the view to a
 * slot and a popover, then Resubscribe rebuilds property subscriptions, the animators and the 0.1
 * second targeting coroutine whenever the slot's tower changes. Update runs each frame only during
 * an active wave: it counts debuff timers down, scales animation speed and starts an attack or
 * skill once a cooldown reaches zero. The projectile itself is spawned later from animation events
 * through OnTowerAnimatorEvent. The freeze, stun and slow flags kept by RefreshDebuff gate both
 * Update and the buff state of Buff and AttBuff towers.
 */
using VELTEVEX.Tools;
using Melsatra;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VELTEVEX.Business;
using VELTEVEX.Services;

namespace VELTEVEX.Views {
	
	public class TowerView : BaseView {
		public UserTowerSlot UserTowerSlot;
		public UserTower UserTower;

		TowerPopover _towerPopover;
		public TowerAnimator TowerAnimator;
		public TowerBuffAnimator TowerBuffAnimator;
		/// <summary>
		/// Its loop shows the slow effect while any active Speed debuff exists and is ended once
		/// none remain.
		/// </summary>
		public BuffAnimator SlowAnimator;
		Renderer _towerRenderer;
		public Transform FirePoint;
		public ParticleSystem EpiphanyEffect;

		/// <summary>
		/// Set when the current target is above the tower, so attacks and idles use their Back
		/// variants and projectiles draw behind the tower.
		/// </summary>
		bool _facingBack;
		/// <summary>
		/// Passed to spawned effects so they match the tower's horizontal flip.
		/// </summary>
		bool _facingRight;
		/// <summary>
		/// Cached epiphany state, so OnLevelChanged swaps the skin only when the tower's state
		/// actually changes.
		/// </summary>
		bool _isEpiphany;
		// Target
		EnemyView _attackTarget;
		/// <summary>
		/// Enemy positions are sampled when a target is picked and when an attack starts, and these
		/// samples are handed to the projectile.
		/// </summary>
		Vector3 _attackTargetPosition;
		float _attackCooldown;
		EnemyView _skillTarget;
		Vector3 _skillTargetPosition;
		/// <summary>
		/// Counts down in Update and may go negative, so a tower that has waited with no target
		/// fires as soon as one appears.
		/// </summary>
		float _skillCooldown;
		/// <summary>
		/// Time left on an active Buff or AttBuff effect; StopTowerBuff runs when it reaches zero.
		/// </summary>
		float _skillDuration;

		/// <summary>
		/// One-shot callback run after a RemoveTower enemy skill removes this tower.
		/// </summary>
		System.Action _removeTowerCB;

		private object _debuffLock = new object();

		public List<Debuff> DebuffList = new List<Debuff>();
		
		/// <summary>
		/// Extra animation speed from adjacent buff towers, added to the skeleton time scale in
		/// Update.
		/// </summary>
		public float SpeedBuff {
			get;
			set;
		}

		public bool Stunned {
			get;
			set;
		}
		
		public bool Frozen {
			get;
			set;
		}
		
		/// <summary>
		/// The largest Amount among active Speed debuffs; it is not a sum. With slows of 0.2 and
		/// 0.4 active it is 0.4.
		/// </summary>
		public float SpeedDebuff {
			get;
			set;
		}

		/// <summary>
		/// The new debuff is added under the lock, then RefreshDebuff recomputes all flags at once,
		/// so a new freeze or stun takes effect on the same frame.
		/// </summary>
		void AddToDebuffList(string debuffType, float duration, float amount) {
			lock (_debuffLock) {
				DebuffList.Add(new Debuff {
					DebuffType = debuffType,
					Duration = duration,
					Amount = amount
				});
			}
			RefreshDebuff();
		}

		/// <summary>
		/// Rebuilds Frozen, Stunned and SpeedDebuff from the debuffs that still have time left;
		/// expired entries stay in the list but no longer count.
		/// </summary>
		void RefreshDebuff() {
			lock (_debuffLock) {
				var query = DebuffList.Where(x => x.DebuffType == "Freeze" && x.Duration > 0);
				Frozen = query.Count() > 0;
				// Plays the thaw animation only if the freeze animation is still on, so a tower
				// that has already gone back to idle is not thawed twice.
				if (!Frozen && TowerAnimator.SkeletonAnimation != null) {
					if (TowerAnimator.CurrentAnimation == "FrozenStart" || TowerAnimator.CurrentAnimation == "FrozenLoop") {
						TowerAnimator.StopAnimation();
						TowerAnimator.PlayAnimation("FrozenEnd");
						TowerAnimator.AppendAnimation("Idle", true);
					}
				}

				query = DebuffList.Where(x => x.DebuffType == "Stun" && x.Duration > 0);
				Stunned = query.Count() > 0;
				if (!Stunned && TowerAnimator.SkeletonAnimation != null) {
					if (TowerAnimator.CurrentAnimation == "Stunned") {
						TowerAnimator.StopAnimation();
						// A stunned Buff tower goes back to its looping SkillAttack buff instead
						// of Idle.
						if (UserTower != null && UserTower.Tower.TowerType == "Buff") {
							StartTowerBuff();
						} else {
							TowerAnimator.PlayAnimation("Idle", true);
						}
					}
				}
				
				query = DebuffList.Where(x => x.DebuffType == "Speed" && x.Duration > 0);
				SpeedDebuff = query.Count() > 0 ? query.Max(x => x.Amount) : 0;
				// BuffEnd and BuffNone mean the slow effect is not showing, so it is started;
				// BuffStart and BuffLoop mean it is showing, so it is ended once the slow is gone.
				if (SpeedDebuff > 0 && SlowAnimator.SkeletonAnimation != null) {
					if (SlowAnimator.CurrentAnimation == "BuffEnd" || SlowAnimator.CurrentAnimation == "BuffNone") {
						SlowAnimator.StartBuff();
					}
				} else if (SpeedDebuff == 0 && SlowAnimator.SkeletonAnimation != null) {
					if (SlowAnimator.CurrentAnimation == "BuffStart" || SlowAnimator.CurrentAnimation == "BuffLoop") {
						SlowAnimator.EndBuff();
					}
				}

				// A Buff or AttBuff tower stops buffing its neighbours while frozen or stunned.
				// The tower list is refreshed only when the flag really flips, which keeps
				// repeated refreshes from redrawing every tower.
				if (UserTower != null && (UserTower.Tower.TowerType == "Buff" || UserTower.Tower.TowerType == "AttBuff")) {
					bool buffOn = UserTower.TowerBuffActive;
					UserTower.TowerBuffActive = !Frozen && !Stunned;
					if (buffOn != UserTower.TowerBuffActive) {
						ViewManager.TowerListView.RefreshTowerBuff();
					}
				}
			}
		}

		/// <summary>
		/// Unlike RefreshDebuff, this also resets any animation that isn't an idle, such as an
		/// attack in progress, after all debuffs are dropped.
		/// </summary>
		public void ClearDebuff() {
			DebuffList.Clear();
			RefreshDebuff();
			if (UserTower != null && !Frozen && !Stunned && TowerAnimator.CurrentAnimation != "Idle" && TowerAnimator.CurrentAnimation != "IdleBack") {
				TowerAnimator.StopAnimation();
				if (UserTower.Tower.TowerType == "Buff") {
					StartTowerBuff();
				} else {
					TowerAnimator.PlayAnimation("Idle", true);
				}
			}
		}

		/// <summary>
		/// Must run once before other members: the popover and animator callbacks made here are
		/// used by everything else.
		/// </summary>
		public void Init(UserTowerSlot userTowerSlot) {
			UserTowerSlot = userTowerSlot;
			UserTower = UserTowerSlot.UserTower;

			_towerPopover = PopoverManager.SpawnTowerPopover();
			_towerPopover.AssignTowerView(this);
			ShowTowerPopover(false);

			TowerAnimator.SetEventCallback(OnTowerAnimatorEvent);
			TowerBuffAnimator.Init();
			SlowAnimator.Init();

			Resubscribe();
		}

		/// <summary>
		/// Stops the targeting coroutine and drops old subscriptions first, so a slot that gets a
		/// new tower is not left running the old one's loop or handlers.
		/// </summary>
		public void Resubscribe() {
			StopAllCoroutines();
			ClearDisposables();
			AddDisposable(PropertyWeakSubscription.Subscribe(UserTowerSlot, () => UserTowerSlot.TowerId, OnTowerIdChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe(UserTowerSlot, () => UserTowerSlot.Unlocked, OnUnlockedChanged));
			OnUnlockedChanged();

			// The buff and slow overlays are scaled to zero on empty slots, which hides them
			// without turning them off.
			TowerBuffAnimator.transform.localScale = Vector3.one * (UserTower != null ? 1 : 0);
			SlowAnimator.transform.localScale = Vector3.one * (UserTower != null ? 1 : 0);

			_isEpiphany = false;
			if (UserTower != null) {
				if (UserTower.CurrentTowerUpgrade.Speed <= 0 && UserTower.Tower.CanAttack()) {
					Debug.LogWarning("Tower " + UserTower.TowerId + " has zero attack speed and is normal type, need to check");
				}
				_isEpiphany = UserTower.IsEpiphany;
				AddDisposable(PropertyWeakSubscription.Subscribe(UserTower, () => UserTower.Level, OnLevelChanged, true));
				AddDisposable(PropertyWeakSubscription.Subscribe(UserTower, () => UserTower.ExtraLevel, OnLevelChanged, true));
				// Passes false so the first level text is drawn with no pop tween or level-up
				// effect.
				OnLevelChanged(false);
				TowerAnimator.Init(UserTower.TowerId, "Idle", UserTower.IsEpiphany);
				_towerPopover.InitTowerIdleAnimator(UserTower);

				_towerRenderer = TowerAnimator.GetComponent<Renderer>();
				// Integer division puts each group of three slots on one layer: slots 0 to 2 get
				// 500, slots 3 to 5 get 510, and slot 7 gets 520.
				_towerRenderer.sortingOrder = 500 + UserTowerSlot.Slot / 3 * 10;

				// Both cooldowns start at one second, so a new tower does not fire on its first
				// frame.
				_skillCooldown = 1;
				_attackCooldown = 1;

				StartCoroutine(UpdateTargetCoroutine());
				SpeedBuff = UserService.GetTowerBuffSpeedBuff(UserTowerSlot);
			} else {
				_towerRenderer = null;
			}

			EpiphanyEffect.gameObject.SetActive(_isEpiphany);
			// Any debuff left from the slot's previous tower is dropped.
			ClearDebuff();
		}

		public void OnTowerIdChanged() {
			UserTower = UserTowerSlot.UserTower;
			Resubscribe();
			UpdatePopoverText();
			UpdateTowerIdleAnimator();
			UpdateUpgradeButton();
			UpdateRemoveButton();
			UpdateBuffTower();
		}

		public void OnUnlockedChanged() {
			TowerAnimator.gameObject.SetActive(UserTower != null && UserTowerSlot.Unlocked);
			UpdatePopoverText();
			UpdateUpgradeButton();
			UpdateLockedIcon();
			UpdateEmptySlotFrame();
		}

		/// <summary>
		/// The argument is cast to bool, so callers must pass a boxed bool; true also plays the pop
		/// tween and level-up effect and checks for an epiphany skin change.
		/// </summary>
		public void OnLevelChanged(object playAnimation) {
			if (UserTower != null) {
				_towerPopover.TowerLevelText.text = UserService.GetUIText("LevelText") + " " + UserTower.TotalLevel;
				if ((bool)playAnimation) {
					if (_isEpiphany != UserTower.IsEpiphany) {
						_isEpiphany = UserTower.IsEpiphany;
						TowerAnimator.SetTowerSkin(UserTower.IsEpiphany);
						_towerPopover.InitTowerIdleAnimator(UserTower);
						EpiphanyEffect.gameObject.SetActive(_isEpiphany);
					}

					// SetUpdate(true) lets the pop tween run even when the game's time scale is
					// zero.
					_towerPopover.TowerLevelText.transform.DOScale(Vector3.one * 1.2f, .05f).OnComplete(() => {
						_towerPopover.TowerLevelText.transform.DOScale(Vector3.one, .05f).SetUpdate(true);
					}).SetUpdate(true);
					PopoverManager.SpawnTowerLevelUpEffect(_towerPopover.transform);
				}
				UpdateUpgradeButton();
			}
		}
		
		public void ShowTowerPopover(bool show) {
			_towerPopover.gameObject.SetActive(show);
			if (show) {
				UpdatePopoverText();
				UpdateTowerIdleAnimator();
				UpdateUpgradeButton();
				UpdateRemoveButton();
				UpdateLockedIcon();
				UpdateEmptySlotFrame();
				UpdateBuffFrame(null);
				OnLevelChanged(false);
			}
		}

		public void UpdateRemoveButton() {
			_towerPopover.UpdateRemoveButton(ViewManager.IsTowerSetupMode && UserTower != null);
		}

		public void UpdatePopoverText() {
			_towerPopover.TowerLevelText.gameObject.SetActive(UserTower != null);
			_towerPopover.LevelMaxText.text = UserService.GetUIText("LevelMaxText");
			_towerPopover.RemoveText.text = UserService.GetUIText("RemoveText");
		}
		
		public void UpdateTowerIdleAnimator() {
			_towerPopover.InitTowerIdleAnimator(UserTower);
		}

		/// <summary>
		/// Hidden in setup mode and on empty slots. The MAX label shows only when there is no next
		/// level.
		/// </summary>
		public void UpdateUpgradeButton() {
			if (UserTower != null && !ViewManager.IsTowerSetupMode) {
				bool hasNextLevel = false;
				hasNextLevel = UserService.TowerHaveNextLevel(UserTower);
				_towerPopover.UpgradeButton.gameObject.SetActive(hasNextLevel);
				_towerPopover.MaxContainer.SetActive(!hasNextLevel);
				if (hasNextLevel) {
					bool canSpend = false;
					if (UserTower.NextTowerUpgrade != null) {
						_towerPopover.UpgradeCostIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_" + UserTower.NextTowerUpgrade.UpgradeCurrencyType.ToLower());
						_towerPopover.UpgradeCostText.text = UserTower.NextTowerUpgrade.UpgradeCurrencyAmount.ShortenNumberText();
						canSpend = UserService.CanSpendCurrency(UserTower.NextTowerUpgrade.UpgradeCurrencyType, UserTower.NextTowerUpgrade.UpgradeCurrencyAmount);
					} else {
						_towerPopover.UpgradeCostIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_power");
						long powerStoneCost = UserService.GetUpgradePowerStoneCost(UserTower);
						_towerPopover.UpgradeCostText.text = powerStoneCost.ShortenNumberText();
						canSpend = true;
					}
					
					_towerPopover.UpgradeCostIcon.SetNativeSize();
					_towerPopover.UpgradeBackground.sprite = canSpend ? ViewManager.UIAtlas.GetSprite("button_green") : ViewManager.UIAtlas.GetSprite("button_grey");
					_towerPopover.UpgradeCostText.GetComponent<Outline>().effectColor = canSpend ? GameColor.GreenOutline : GameColor.GreyOutline;
				}
			} else {
				_towerPopover.UpgradeButton.gameObject.SetActive(false);
				_towerPopover.MaxContainer.SetActive(false);
			}
		}

		public void UpdateLockedIcon() {
			_towerPopover.LockedSprite.gameObject.SetActive(!UserTowerSlot.Unlocked);
		}

		public void UpdateEmptySlotFrame() {
			// The empty frame shows only on empty slots, and only in setup mode or when a tower
			// can be assigned.
			_towerPopover.EmptySlotFrame.gameObject.SetActive((ViewManager.IsTowerSetupMode || UserService.CanAssignUserTower()) && UserTower == null);
		}

		/// <summary>
		/// The argument is not read; the popover badges come from the slot's BuffTowerList. Both
		/// badges are cleared first, so an empty slot ends with none.
		/// </summary>
		public void UpdateBuffFrame(UserTower buffTower) {
			_towerPopover.TowerBuffAnimator.transform.localScale = Vector3.one * 0.66f;
			_towerPopover.TowerBuffAnimator.CheckRemoveBuff("Attack");
			_towerPopover.TowerBuffAnimator.CheckRemoveBuff("Speed");
			if (UserTower != null) {
				bool speedBuff = false;
				bool attackBuff = false;
				foreach (UserTower buffTowerFromList in UserTowerSlot.BuffTowerList) {
					// A badge shows only while its source tower's buff is active, and
					// RefreshDebuff turns that off when the source is frozen or stunned.
					if (buffTowerFromList.TowerSkill.TowerSkillType == "AdjacentSpeedBuff" && buffTowerFromList.TowerBuffActive) {
						speedBuff = true;
					}
					if (buffTowerFromList.TowerSkill.TowerSkillType == "AdjacentAttackBuff" && buffTowerFromList.TowerBuffActive) {
						attackBuff = true;
					}
				}
				if (speedBuff) {
					_towerPopover.TowerBuffAnimator.CheckAddBuff("Speed");
				} else {
					_towerPopover.TowerBuffAnimator.CheckRemoveBuff("Speed");
				}
				if (attackBuff) {
					_towerPopover.TowerBuffAnimator.CheckAddBuff("Attack");
				} else {
					_towerPopover.TowerBuffAnimator.CheckRemoveBuff("Attack");
				}
			}
		}

		/// <summary>
		/// Returns false only when the store panel is opened for missing power stones, and true in
		/// every other case, including when there is no next level.
		/// </summary>
		public bool OnUpgradeButtonClick() {
			if (UserService.TowerHaveNextLevel(UserTower)) {
				SoundManager.PlayButtonUpgrade();
				long powerStoneCost = UserService.GetUpgradePowerStoneCost(UserTower);
				// A power-stone cost of zero means the upgrade is paid in the currency set on the
				// next upgrade, and UpgradeTower is called with no check here.
				if (powerStoneCost > 0 && !UserService.CanSpendCurrency("PowerStone", powerStoneCost)) {
					ViewManager.CurrencyStorePanelView.Show();
					ViewManager.CurrencyStorePanelView.Init("PowerStone", powerStoneCost);
					return false;
				} else {
					UserService.UpgradeTower(UserTower);
					// The wave-2 upgrade tutorial step ends once the player can no longer afford
					// the next level, or there is no next coin level.
					if (UserService.IsTutorialStarted("Wave2UpgradeButton") && (UserTower.NextTowerUpgrade == null || !UserService.CanSpendCurrency(UserTower.NextTowerUpgrade.UpgradeCurrencyType, UserTower.NextTowerUpgrade.UpgradeCurrencyAmount))) {
						UserService.CheckFinishTutorial("Wave2UpgradeButton");
						UserService.CheckStartTutorial("Wave2CloseEdit");
					}
				}
			}
			return true;
		}

		public void OnRemoveButtonClick() {
			SoundManager.PlayButtonGeneral();
			UserService.RemoveTower(UserTowerSlot);
			ViewManager.TowerListView.UpdateBuffFrame(null);
			ViewManager.MapView.HideTowerRange();
		}

		/// <summary>
		/// Collects every slot within the buff tower's skill range and hands the list to
		/// UserService.AddToBuffTowerList. Range 2 gives a sphere radius of 133 units.
		/// </summary>
		public void UpdateBuffTower() {
			if (UserTower == null) {
				return;
			}
			if (UserTower.Tower.TowerType == "Buff" || UserTower.Tower.TowerType == "AttBuff") {
				Collider[] colliders = Physics.OverlapSphere(transform.position, UserTower.TowerSkill.Range * 66.5f);
				List<UserTowerSlot> buffedTowers = new List<UserTowerSlot>();
				for (int i = 0; i < colliders.Length; i++) {
					Collider objectHit = colliders[i];
					if (objectHit.tag == "Tower") {
						TowerView towerHit = objectHit.GetComponent<TowerView>();
						// Empty slots are kept so a tower placed there later is buffed. Slots
						// whose tower has this tower's TowerId are skipped, and this includes the
						// tower itself.
						if (towerHit.UserTower == null || towerHit.UserTower.TowerId != UserTower.TowerId) {
							buffedTowers.Add(towerHit.UserTowerSlot);
						}
					}
				}

				UserService.AddToBuffTowerList(UserTower, buffedTowers);
			}
		}

		/// <summary>
		/// Like UpdateBuffFrame but for the on-map overlay, and it also refreshes SpeedBuff, which
		/// sets the animation time scale in Update.
		/// </summary>
		public void RefreshTowerBuff() {
			bool speedBuff = false;
			bool attackBuff = false;
			foreach (UserTower buffTowerFromList in UserTowerSlot.BuffTowerList) {
				if (buffTowerFromList.TowerSkill.TowerSkillType == "AdjacentSpeedBuff" && buffTowerFromList.TowerBuffActive) {
					speedBuff = true;
				}
				if (buffTowerFromList.TowerSkill.TowerSkillType == "AdjacentAttackBuff" && buffTowerFromList.TowerBuffActive) {
					attackBuff = true;
				}
			}
			if (speedBuff) {
				TowerBuffAnimator.CheckAddBuff("Speed");
			} else {
				TowerBuffAnimator.CheckRemoveBuff("Speed");
			}
			if (attackBuff) {
				TowerBuffAnimator.CheckAddBuff("Attack");
			} else {
				TowerBuffAnimator.CheckRemoveBuff("Attack");
			}
			SpeedBuff = UserService.GetTowerBuffSpeedBuff(UserTowerSlot);
		}

		/// <summary>
		/// Tapping a filled unlocked slot opens its info and range circles, and tapping it again
		/// while its info is open does nothing. Tapping an empty slot opens tower selection when
		/// assigning is allowed, and a locked slot just closes the info panel.
		/// </summary>
		public void CheckOpenTowerInfo() {
			if (UserTowerSlot.Unlocked) {
				if (UserTower != null) {
					if (ViewManager.TowerInfoView.CurrentTowerView != this) {
						ViewManager.TowerInfoView.Show();
						ViewManager.TowerInfoView.Init(this);
						if (UserTower.Tower.TowerType == "Buff") {
							ViewManager.MapView.DisplayTowerRange(transform.position, 0, 0);
						} else if (UserTower.Tower.TowerType == "Special") {
							ViewManager.MapView.DisplayTowerRange(transform.position, UserTower.TowerSkill.Range, 0);
						} else {
							// Each circle is drawn only if that action has a positive speed;
							// otherwise its radius is 0.
							ViewManager.MapView.DisplayTowerRange(transform.position, UserTower.CurrentTowerUpgrade.Speed > 0 ? UserTower.CurrentTowerUpgrade.Range : 0, UserTower.TowerSkill.Speed > 0 ? UserTower.TowerSkill.Range : 0);
						}
					}
				} else {
					ViewManager.CloseTowerInfoPanel();
					ViewManager.MapView.HideTowerRange();
					if (UserService.CanAssignUserTower() || ViewManager.IsTowerSetupMode) {
						ViewManager.SelectTowerPanelView.Show();
						ViewManager.SelectTowerPanelView.Init(UserTowerSlot);
					}
				}
			} else {
				ViewManager.CloseTowerInfoPanel();
			}
		}

		/// <summary>
		/// Targets are searched only while the tower idles, ten times a second instead of every
		/// frame.
		/// </summary>
		public IEnumerator UpdateTargetCoroutine() {
			while (true) {
				if (TowerAnimator.CurrentAnimation.Contains("Idle")) {
					if (UserTower.Tower.CanAttack()) {
						UpdateTowerAttackTarget();
					}
					UpdateTowerSkillTarget();
				}
				yield return new WaitForSeconds(0.1f);
			}
		}

		/// <summary>
		/// Keeps the current target while it can be targeted and is in range; otherwise picks the
		/// nearest valid enemy and sets none if that one is out of range. Distances compare the
		/// parent's local position with each enemy's local position.
		/// </summary>
		public void UpdateTowerAttackTarget() {
			if (UserTower.CurrentTowerUpgrade.Speed > 0) {
				if (_attackTarget == null || !_attackTarget.CanTarget() || Vector3.Distance(transform.parent.localPosition, _attackTarget.transform.localPosition) > UserTower.CurrentTowerUpgrade.Range) {
					float minimumDistance = Mathf.Infinity;
					// Get nearest distance from enemy view list
					EnemyView enemyView = null;
					foreach (EnemyView enemyViewItem in ViewManager.MapView.EnemyViewList) {
						if (enemyViewItem == null || enemyViewItem.gameObject == null || !enemyViewItem.CanTarget()) {
							continue;
						}
						float distance = Vector3.Distance(transform.parent.localPosition, enemyViewItem.transform.localPosition);
						if (distance < minimumDistance) {
							minimumDistance = distance;
							enemyView = enemyViewItem;
						}
					}

					if (enemyView != null && minimumDistance <= UserTower.CurrentTowerUpgrade.Range) {
						_attackTarget = enemyView;
						_attackTargetPosition = enemyView.GetPosition();
					} else {
						_attackTarget = null;
					}
				}
			}
		}

		/// <summary>
		/// The same search as UpdateTowerAttackTarget, but it uses the skill's speed and range, so
		/// skill and attack may aim at different enemies.
		/// </summary>
		public void UpdateTowerSkillTarget() {
			if (UserTower.TowerSkill.Speed > 0) {
				if (_skillTarget == null || !_skillTarget.CanTarget() || Vector3.Distance(transform.parent.localPosition, _skillTarget.transform.localPosition) > UserTower.TowerSkill.Range) {
					float minimumDistance = Mathf.Infinity;
					// Get nearest distance from enemy view list
					EnemyView enemyView = null;
					foreach (EnemyView enemyViewItem in ViewManager.MapView.EnemyViewList) {
						if (enemyViewItem == null || enemyViewItem.gameObject == null || !enemyViewItem.CanTarget()) {
							continue;
						}
						float distance = Vector3.Distance(transform.parent.localPosition, enemyViewItem.transform.localPosition);
						if (distance < minimumDistance) {
							minimumDistance = distance;
							enemyView = enemyViewItem;
						}
					}

					if (enemyView != null && minimumDistance <= UserTower.TowerSkill.Range) {
						_skillTarget = enemyView;
						_skillTargetPosition = _skillTarget.GetPosition();
					} else {
						_skillTarget = null;
					}
				}
			}
		}

		public void OnDestroy() {
			StopAllCoroutines();
		}

		/// <summary>
		/// Runs only during an active wave and outside edit and setup modes, so debuffs and
		/// cooldowns stay paused at all other times.
		/// </summary>
		void Update() {
			if (UserService.UserData.ActionType != "WaveActive") {
				return;
			}
			if (UserTower == null || ViewManager.IsEditMode || ViewManager.IsTowerSetupMode) {
				return;
			}

			bool updateDebuff = false;
			lock (_debuffLock) {
				foreach (Debuff debuff in DebuffList) {
					if (debuff.Duration > 0) {
						// A debuff that ends this frame triggers one RefreshDebuff below, outside
						// the lock.
						debuff.Duration -= Time.deltaTime;
						if (debuff.Duration <= 0) {
							updateDebuff = true;
						}
					}
				}
			}
			if (updateDebuff) {
				RefreshDebuff();
			}
			// A frozen or stunned tower returns here, so its cooldowns stop counting down too.
			if (Stunned || Frozen) {
				return;
			}

			// Example: a buff of 0.2 and a slow of 0.3 give a time scale of 0.9.
			TowerAnimator.SkeletonAnimation.timeScale = 1 + SpeedBuff - SpeedDebuff;

			bool playedAttack = false;
			if (UserTower.TowerSkill.Speed > 0) {
				if (_skillDuration > 0) {
					_skillDuration -= Time.deltaTime;
					if (_skillDuration <= 0) {
						StopTowerBuff();
					}
				}

				if (_skillCooldown <= 0) {
					// A Buff tower loops SkillAttack for the skill's duration. An AttBuff tower
					// only starts the timer, with no animation.
					if (UserTower.Tower.TowerType == "Buff" && TowerAnimator.CurrentAnimation.Contains("Idle")) {
						StartTowerBuff();
						ResetSkillCooldown();
					} else if (UserTower.Tower.TowerType == "AttBuff" && TowerAnimator.CurrentAnimation.Contains("Idle")) {
						_skillDuration = UserTower.TowerSkill.Duration;
						ResetSkillCooldown();
					} else {
						// A target that has left skill range is searched for again right now, so
						// the shot is not lost until the next coroutine tick.
						if (_skillTarget != null && Vector3.Distance(transform.parent.localPosition, _skillTarget.transform.localPosition) > UserTower.TowerSkill.Range) {
							UpdateTowerSkillTarget();
						}
						if (_skillTarget != null && _skillTarget.CanTarget() && TowerAnimator.CurrentAnimation.Contains("Idle")) {
							UpdateLookTarget(_skillTarget);
							playedAttack = true;
							// The animation is only started here; the shot itself is spawned by
							// the skill_attack animation event.
							TowerAnimator.PlayAnimation(_facingBack ? "SkillAttackBack" : "SkillAttack");
							TowerAnimator.AppendAnimation(_facingBack ? "IdleBack" : "Idle", true);
							_skillTargetPosition = _skillTarget.GetPosition();
							ResetSkillCooldown();
						}
					}
				}
				_skillCooldown -= Time.deltaTime;
				// The tower keeps turning toward the skill target while the skill animation plays.
				if (TowerAnimator.CurrentAnimation == "SkillAttack" || TowerAnimator.CurrentAnimation == "SkillAttackBack") {
					UpdateLookTarget(_skillTarget);
				}
			}
			if (UserTower.Tower.CanAttack()) {
				if (_attackCooldown <= 0) {
					if (_attackTarget != null && Vector3.Distance(transform.parent.localPosition, _attackTarget.transform.localPosition) > UserTower.CurrentTowerUpgrade.Range) {
						UpdateTowerAttackTarget();
					}
					// Fires only from an idle animation, so an attack never cuts into a skill
					// animation that started earlier in the same frame.
					if (_attackTarget != null && _attackTarget.CanTarget() && TowerAnimator.CurrentAnimation.Contains("Idle")) {
						UpdateLookTarget(_attackTarget);
						playedAttack = true;
						TowerAnimator.PlayAnimation(_facingBack ? "AttackBack" : "Attack");
						TowerAnimator.AppendAnimation(_facingBack ? "IdleBack" : "Idle", true);
						_attackTargetPosition = _attackTarget.GetPosition();
						ResetAttackCooldown();
					}
				}
				_attackCooldown -= Time.deltaTime;
				if (TowerAnimator.CurrentAnimation == "Attack" || TowerAnimator.CurrentAnimation == "AttackBack") {
					UpdateLookTarget(_attackTarget);
				}
			}
			// With no attack started, the tower faces its current target from the idle pose.
			if (!playedAttack) {
				UpdateLookTarget();
			}
		}

		/// <summary>
		/// Cooldown is one over the effective speed. Example: skill speed 2, gacha multiplier 1.5
		/// and slow 0.25 give 1/(2*1.25)=0.4s. Without the Speed bonus type, 1/(2*0.75)≈0.67s.
		/// </summary>
		public void ResetSkillCooldown() {
			if (UserTower.Tower.GachaLevelBonusType == "Speed") {
				_skillCooldown = (1 / (UserService.GetUserTowerSkillSpeed(UserTowerSlot) * (1 + (UserService.GetTowerGachaLevelMultiplier(UserTower)-1) - SpeedDebuff)));
			} else {
				_skillCooldown = (1 / (UserService.GetUserTowerSkillSpeed(UserTowerSlot) * (1 - SpeedDebuff)));
			}
		}

		/// <summary>
		/// Example: attack speed 2 with a 0.5 slow gives 1/(2*0.5)=1 second.
		/// </summary>
		public void ResetAttackCooldown() {
			_attackCooldown = (1 / (UserService.GetUserTowerSpeed(UserTowerSlot) * (1 - SpeedDebuff)));
		}

		/// <summary>
		/// With no forced target, the tower turns only while idle, toward the attack target and
		/// else toward the skill target. Buff towers never turn.
		/// </summary>
		public void UpdateLookTarget(EnemyView forceTarget = null) {
			Transform target = null;
			if (forceTarget != null) {
				target = forceTarget.transform;
			} else if (TowerAnimator.CurrentAnimation.Contains("Idle")) {
				target = _attackTarget != null ? _attackTarget.transform : (_skillTarget != null ? _skillTarget.transform : null);
			}

			if (target != null && UserTower.Tower.TowerType != "Buff") {
				// Facing
				if (TowerAnimator.CurrentAnimation.Contains("Idle")) {
					Vector3 relativePos = target.position - this.transform.position;
					Quaternion rotation = Quaternion.LookRotation(relativePos);
					// LookRotation gives a pitch between 180 and 360 degrees when the target is
					// higher on y than the tower, which switches to the back idle.
					if (rotation.eulerAngles.x >= 180 && rotation.eulerAngles.x < 360) {
						if (!_facingBack) {
							TowerAnimator.PlayAnimation("IdleBack", true);
							_facingBack = true;
						}
					} else {
						if (_facingBack) {
							TowerAnimator.PlayAnimation("Idle", true);
							_facingBack = false;
						}
					}
				}
				// Flip
				if (target.position.x >= TowerAnimator.transform.position.x) {
					TowerAnimator.FlipAnimation(true);
					_facingRight = true;
				} else {
					TowerAnimator.FlipAnimation(false);
					_facingRight = false;
				}
			}
		}

		/// <summary>
		/// Animation event names map to shots: skill_attack_2 and skill_attack_3 spawn the skill
		/// effects with suffixes 2 and 3. Unknown events are ignored.
		/// </summary>
		public void OnTowerAnimatorEvent(string eventName) {
			switch (eventName) {
				case "attack":
					UseTowerAttack();
					break;
				case "skill_attack":
					UseTowerSkill();
					break;
				case "skill_attack_2":
					UseTowerSkill("2");
					break;
				case "skill_attack_3":
					UseTowerSkill("3");
					break;
			}
		}

		public void UseTowerAttack() {
			// The target is checked again, since the enemy may have died between the animation
			// start and this event.
			if (_towerRenderer != null && _attackTarget != null && _attackTarget.CanTarget()) {
				SoundManager.PlayTowerAttackSound(UserTower);

				var towerAttack = EffectManager.SpawnTowerAttack("Tower" + UserTower.TowerId + "Attack", FirePoint, _facingRight, _facingBack);
				// The projectile draws one layer behind the tower when it faces back and one layer
				// in front otherwise.
				towerAttack.Seek(_attackTarget, _attackTargetPosition, UserTower, UserService.GetUserTowerAttack(UserTowerSlot, UserTower.Tower.Element), UserTower.CurrentTowerUpgrade.ImpactRadius, _facingBack ? _towerRenderer.sortingOrder - 1 : _towerRenderer.sortingOrder + 1, UserService.IsCritical(UserTowerSlot));
			}
		}

		public void UseTowerSkill(string suffix = "") {
			// Area skills fire at the position sampled when the skill began, even if that enemy is
			// gone, while single-target skills need a live target.
			if (UserTower.TowerSkill.AOEType == "SurroundCircle" || UserTower.TowerSkill.AOEType == "ForwardLine" || UserTower.TowerSkill.AOEType == "ForwardSquare" || UserTower.TowerSkill.ImpactRadius > 0) {
				SoundManager.PlayTowerSkillSound(UserTower);

				var towerSkill = EffectManager.SpawnTowerSkill("Tower" + UserTower.TowerId + "Skill" + suffix, FirePoint, _facingRight, _facingBack);
				towerSkill.Seek(_skillTarget, _skillTargetPosition, UserTower, _facingBack ? _towerRenderer.sortingOrder - 1 : _towerRenderer.sortingOrder + 1);
			} else if (_towerRenderer != null && _skillTarget != null && _skillTarget.CanTarget()) {
				SoundManager.PlayTowerSkillSound(UserTower);

				var towerSkill = EffectManager.SpawnTowerSkill("Tower" + UserTower.TowerId + "Skill" + suffix, FirePoint, _facingRight, _facingBack);
				towerSkill.Seek(_skillTarget, _skillTargetPosition, UserTower, _facingBack ? _towerRenderer.sortingOrder - 1 : _towerRenderer.sortingOrder + 1);
			}
		}

		public void ClearTarget() {
			_attackTarget = null;
			_skillTarget = null;
		}

		/// <summary>
		/// Loops SkillAttack and restarts the duration that Update counts down.
		/// </summary>
		public void StartTowerBuff() {
			TowerAnimator.StopAnimation();
			TowerAnimator.PlayAnimation("SkillAttack", true);
			_skillDuration = UserTower.TowerSkill.Duration;
		}

		public void StopTowerBuff() {
			// Only a SkillAttack animation is replaced with Idle, but the duration is always
			// cleared so the buff timer cannot restart it.
			if (TowerAnimator.CurrentAnimation == "SkillAttack") {
				TowerAnimator.StopAnimation();
				TowerAnimator.PlayAnimation("Idle", true);
			}
			_skillDuration = 0;
		}

		public void TakeEnemySkill(EnemySkill enemySkill) {
			if (UserTower == null) {
				return;
			}
			if (enemySkill.Duration > 0) {
				switch (enemySkill.EnemySkillType) {
					case "FreezeTower":
					case "AOEFreezeTower":
						TowerAnimator.PlayAnimation("FrozenStart");
						TowerAnimator.AppendAnimation("FrozenLoop", true);
						// The buff timer is cleared so a Buff tower's effect does not resume while
						// frozen; the frozen loop plays until RefreshDebuff thaws the tower.
						StopTowerBuff();
						AddToDebuffList("Freeze", enemySkill.Duration, 0);
						SoundManager.Play("sfx_freeze");	// cannot use PlaySFX because the sound will be too loud in Castle
						break;
					case "StunTower":
					case "AOEStunTower":
					case "AttackAndStunAdjacentTower":
						TowerAnimator.PlayAnimation("Stunned", true);
						StopTowerBuff();
						AddToDebuffList("Stun", enemySkill.Duration, 0);
						break;
					case "SlowTower":
					case "SlowAllTower":
						// Slows only change the speed debuff and leave the current animation
						// playing.
						AddToDebuffList("Speed", enemySkill.Duration, enemySkill.Amount);
						break;
				}
			} else {
				switch (enemySkill.EnemySkillType) {
					case "RemoveTower":
						// The tower is made unselectable before removal, so it cannot be picked
						// while being removed.
						UserTower.CanSelect = false;
						TowerAnimator.StopAnimation();
						OnRemoveButtonClick();
						if (_removeTowerCB != null) {
							// The callback is cleared before it is called, so it runs only once
							// even if a second removal happens during it.
							var tempCallback = _removeTowerCB;
							_removeTowerCB = null;
							tempCallback();
						}
						break;
				}
			}
		}

		public void SetRemoveTowerCB(System.Action cb = null) {
			_removeTowerCB = cb;
		}
	}
}
