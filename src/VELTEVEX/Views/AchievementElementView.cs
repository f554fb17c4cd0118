/*
 * Shows one achievement row: icon, localized name and description, reward amount, progress text
 * and bar, and a reward button that is visible only while the reward can be collected. Init fills
 * the fixed parts, then Resubscribe watches UserAchievement.Amount so that every change reruns
 * UpdateDisplay. ScrollToPosition lets the parent panel bring this row into view. A reward click
 * grants the currency before marking the reward collected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Melsatra;
using DG.Tweening;
using VELTEVEX.Business;
using VELTEVEX.Managers;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    public class AchievementElementView : BaseElementView
    {
        public UserAchievement UserAchievement { get; set; }

        public Image AchievementIcon;
        public Text AchievementNameText;
        public Text AchievementDescriptionText;
        public GameObject RewardContainer;
        public Text RewardAmountText;
        public Button RewardButton;
        public Image AmountProgress;
        public Text AmountText;

		public void Init (UserAchievement userAchievement)
		{
            UpdateScrollRect();

            UserAchievement = userAchievement;
            AchievementIcon.sprite = ViewManager.IconAtlas.GetSprite(UserAchievement.Achievement.Icon);
            AchievementIcon.SetNativeSize();
            AchievementNameText.text = UserService.GetOtherText("AchievementName", UserAchievement.AchievementId);
            AchievementDescriptionText.text = UserService.GetOtherText("AchievementDescription", UserAchievement.AchievementId);
            RewardAmountText.text = UserAchievement.Achievement.RewardCurrencyAmount.ToString();

            Resubscribe();
		}

        public void Resubscribe()
        {
            // The subscription goes into the disposables that the panel's Close clears. The
            // immediate OnAmountChanged call syncs the row with any values that changed while it
            // was unsubscribed.
            AddDisposable(PropertyWeakSubscription.Subscribe(UserAchievement, () => UserAchievement.Amount, OnAmountChanged));
			
            OnAmountChanged();
		}

        public void ScrollToPosition()
        {
			// Layout is forced first so freshly built rows report their real positions, and
			// StopMovement keeps scroll inertia from moving the content afterwards.
			Canvas.ForceUpdateCanvases();
			var content = GetComponentInParent<VerticalLayoutGroup>().GetComponent<RectTransform>();
			var scrollRect = GetComponentInParent<ScrollRect>();
			scrollRect.StopMovement();
			// The new y is the offset between the content's y and this row's y, minus 75. For
			// example, content at 0 and the row at -300 give 225, lifting the content so the row
			// sits near the top.
			var newY = scrollRect.transform.InverseTransformPoint(content.position).y - scrollRect.transform.InverseTransformPoint(transform.position).y - 75f;
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, newY);
        }

        public void OnAmountChanged()
        {
            UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            AmountText.text = (Converters.ShortenNumberText(UserAchievement.Amount)) + "/" + (Converters.ShortenNumberText(UserAchievement.Achievement.Amount));
            // The float cast keeps the ratio fractional, so 30 of 120 fills 0.25; fillAmount
            // clamps any value above 1.
            AmountProgress.fillAmount = (float)UserAchievement.Amount / UserAchievement.Achievement.Amount;

            var canCollectRewards = UserService.CanCollectUserAchievementReward(UserAchievement);
            RewardButton.gameObject.SetActive(canCollectRewards);
        }

		public void OnRewardButtonClick()
		{
            SoundManager.PlayButtonGeneral();

            // Eligibility is checked again at click time, and the currency is earned before the
            // reward is marked collected.
            if (UserService.CanCollectUserAchievementReward(UserAchievement))
            {
                var amount = UserAchievement.Achievement.RewardCurrencyAmount;
                PopoverManager.UIEarnGemEffect(RewardButton.transform.position, amount, ViewManager.AchievementPanelView.transform);
                UserService.EarnCurrency(UserAchievement.Achievement.RewardCurrencyType, amount);
                UserService.CollectUserAchievementReward(UserAchievement);
            }
		}   
    
        public override void RefreshLanguage()
        {
            AchievementNameText.text = UserService.GetOtherText("AchievementName", UserAchievement.AchievementId);
            AchievementDescriptionText.text = UserService.GetOtherText("AchievementDescription", UserAchievement.AchievementId);
            
            base.RefreshLanguage();
		}
    }
}
