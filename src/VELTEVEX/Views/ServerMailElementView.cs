/*
 * Displays one server mail in the inbox list: its title, its message and an icon for its first
 * reward's type. The mail panel pools and reuses these views, so Init hides the icon before it
 * chooses a new one, and no previous mail's icon carries over. The reward button hands this view
 * to the panel, which removes the mail on the server, grants the reward and pools the view.
 */
using DG.Tweening;
using VELTEVEX.Models;
using VELTEVEX.Modules.LocalNotificationModule;
using VELTEVEX.Services;
using UnityEngine;
using UnityEngine.UI;

using Melsatra.MailService;

namespace VELTEVEX.Views
{
    using VELTEVEX.Business;
    using UnityEngine.EventSystems;

    public class ServerMailElementView : BaseElementView
    {
        public Text MailMessageText;
        public Text MailTitleText;

        public Image MailCurrencyIcon;

        public MailInfo MailInfo { set; get; }

        public void Init(MailInfo mailInfo)
        {
            MailInfo = mailInfo;

            MailTitleText.text = MailInfo.Title;
            MailMessageText.text = MailInfo.Message;

            // Only the first reward sets the icon; with no rewards the icon is hidden, as for an
            // unknown reward type.
            MailCurrencyIcon.gameObject.SetActive(false);
            if(MailInfo.RewardList.Count > 0)
            {
                var reward = MailInfo.RewardList[0];
                // Each known type loads an atlas sprite and resizes the image to it; learning uses
                // the orb icon and power_stone uses the power icon.
                switch (reward.RewardType)
                {
                    case "coin":
                        MailCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_coin");
                        MailCurrencyIcon.SetNativeSize();
                        MailCurrencyIcon.gameObject.SetActive(true);
                        break;
                    case "gem":
                        MailCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_gem");
                        MailCurrencyIcon.SetNativeSize();
                        MailCurrencyIcon.gameObject.SetActive(true);
                        break;
                    case "learning":
                        MailCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_orb");
                        MailCurrencyIcon.SetNativeSize();
                        MailCurrencyIcon.gameObject.SetActive(true);
                        break;
                    case "power_stone":
                        MailCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_power");
                        MailCurrencyIcon.SetNativeSize();
                        MailCurrencyIcon.gameObject.SetActive(true);
                        break;
                    case "tower":
                        MailCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_tower");
                        MailCurrencyIcon.SetNativeSize();
                        MailCurrencyIcon.gameObject.SetActive(true);
                        break;
                    default:
                        MailCurrencyIcon.gameObject.SetActive(false);
                        break;
                }
            }

            UpdateScrollRect();
        }

        #region UI Buttons

        /// <summary>
        /// This view only forwards itself, so the panel can both grant the reward and pool this
        /// exact instance.
        /// </summary>
        public void OnRewardButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.ServerMailPanelView.CollectMail(this);
        }

        #endregion
    }
}
