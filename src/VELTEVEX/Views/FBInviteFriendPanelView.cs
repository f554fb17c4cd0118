/*
 * Invite-friends reward panel. The first reward is tower pieces for 20 accepted invites, and each
 * later reward is 10 gems for 10 more invites. UpdateUI works out progress from
 * FacebookService.AcceptedInviteCount and UserData.InviteRewardCount and sets _inviteFlag. That
 * flag decides whether the button invites or claims, and claiming increments the count and
 * recomputes the panel. Init starts a looping glow spin that Close kills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
using DG.Tweening;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
	public class FBInviteFriendPanelView : BasePausePanelView {
        public GameObject GemsContainer;

        public GameObject MonsterContainer;

        public Image ImageGlow;

        public Image ImageInviteBar;

        public Text TextInvitedCount;

        public Text TextInviteOrClaim;

        public Text TextInviteMessage;

        /// <summary>
        /// Used both for the tower name in the message and for the gacha draw on the first claim.
        /// </summary>
        private const int RewardTowerId = 13;
        private const int RewardGems = 10;
        /// <summary>
        /// True while progress is below the target. Only UpdateUI sets it, and it chooses between
        /// invite and claim.
        /// </summary>
        private bool _inviteFlag = false;
        /// <summary>
        /// Kept across openings so the invite check with the service runs at most once every 300
        /// seconds; the first opening always checks.
        /// </summary>
        private float _lastUpdateTime = float.NegativeInfinity;

        private List<Tweener> _tweenerList;

        public void Init()
        {
            ImageGlow.rectTransform.rotation = Quaternion.identity;

            // Resets the glow, then turns it 90° every 2s, adding up without end on unscaled time.
            // The tween is kept so Close can kill it.
            TweenerList.Add(ImageGlow.rectTransform.DORotate(new Vector3(0.0f, 0.0f, 90.0f), 2f, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true));

            UpdateUI();

            Debug.Log("current time:" + Time.time);
            Debug.Log("last update time:" + _lastUpdateTime);

            // The panel is drawn first from cached counts, then redrawn when the invite check's
            // callback runs.
            if (Time.time - _lastUpdateTime > 300f)
            {
                _lastUpdateTime = Time.time;
                FacebookService.CheckInviteSuccess(() =>
                {
                    UpdateUI();
                });
            }

            RefreshLanguage();
        }

        private void UpdateUI()
        {
            string message = UserService.GetUIText("InviteRewardMessageText");
            _inviteFlag = false;

            GemsContainer.SetActive(false);
            MonsterContainer.SetActive(false);

            int rewardCount = 0;
            int currentCount = 0;

            // First reward: the target is 20 invites, and progress is the accepted count capped at
            // 20.
            if (UserService.UserData.InviteRewardCount == 0)
            {
                MonsterContainer.SetActive(true);

                rewardCount = 20;
                message = message.Replace("[AMOUNT]", rewardCount.ToString());
                message = message.Replace("[GIFT]", UserService.GetTowerText("Name", RewardTowerId));

                if (FacebookService.AcceptedInviteCount >= rewardCount)
                {
                    currentCount = rewardCount;
                }
                else
                {
                    currentCount = FacebookService.AcceptedInviteCount;
                }
            }
            else
            {
                GemsContainer.SetActive(true);

                rewardCount = RewardGems;
                message = message.Replace("[AMOUNT]", rewardCount.ToString());
                message = message.Replace("[GIFT]", RewardGems + " " + UserService.GetUIText("GemsText"));

                // Each later reward needs 10 invites beyond the first 20 and the earlier gem
                // rewards. For example, with InviteRewardCount 2 and 35 accepted invites, 35 − 20
                // − 10 = 5, giving "5/10". The result is clamped to the range 0 to 10.
                currentCount = FacebookService.AcceptedInviteCount - 20 - (UserService.UserData.InviteRewardCount - 1) * RewardGems;
                if (currentCount < 0)
                {
                    currentCount = 0;
                }
                else if (currentCount > rewardCount)
                {
                    currentCount = rewardCount;
                }
            }
            TextInvitedCount.text = $"{currentCount}/{rewardCount}"; ;

            TextInviteMessage.text = message;

            // Fill is progress over target, so 5 of 10 fills half the bar.
            ImageInviteBar.fillAmount = (float)currentCount / rewardCount;

            // 进度是否未满
            _inviteFlag = currentCount < rewardCount;

            TextInviteOrClaim.text = _inviteFlag ? UserService.GetUIText("InviteFriendsText") : UserService.GetUIText("ClaimRewardText");
        }

        public void OnBtnInviteOrClaimClick()
        {
            // The invite result is ignored here. Progress changes only when a later check calls
            // UpdateUI.
            if (_inviteFlag) // 邀请
            {
                FacebookService.InviteFriend(UserService.GetUIText("FbInviteFriendsTitle"),
                                             UserService.GetUIText("FbInviteFriendsTitle"),
                                             (success) =>
                                             {
                                             });
            }
            else // 领取
            {
                // The first claim draws the tower pieces and plays the gacha animation. Later
                // claims show the earn panel with "Gem" and 10.
                if (UserService.UserData.InviteRewardCount == 0)
                {
                    List<GachaInfo> infos = UserService.GachaTowerPiece("Coin", 0, "Common", RewardTowerId);
                    ViewManager.ShowGachaAnimation(infos, null);
                }
                else
                {
                    // 送宝石
                    ViewManager.EarnPanelView.Show();
                    ViewManager.EarnPanelView.Init("Gem", RewardGems, false, null);
                }
                // The count is raised before UpdateUI, so the panel moves straight on to the next
                // target.
                UserService.IncrementInviteCount();
                UpdateUI();
            }
        }

        /// <summary>
        /// Created on first use.
        /// </summary>
        List<Tweener> TweenerList
        {
            get
            {
                if (_tweenerList == null)
                {
                    _tweenerList = new List<Tweener>();
                }
                return _tweenerList;
            }
        }

        private void StopAllAnimation()
        {
            for (int i = 0; i < TweenerList.Count; i++)
            {
                TweenerList[i].Kill();
            }
            TweenerList.Clear();
        }

        /// <summary>
        /// The base close runs first, then every glow tween is killed and the list is cleared,
        /// ready for the next Init.
        /// </summary>
        public override void Close()
        {
            base.Close();
            StopAllAnimation();
        }
    }
}
