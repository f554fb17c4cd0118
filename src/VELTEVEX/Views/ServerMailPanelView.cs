/*
 * Runs the server mail inbox. Init shows the loading text and asks the mail service for the list.
 * The callback fills the grid with views taken from a pool queue, updates the count label and
 * hides the loading text. Collecting a mail asks the mail service to remove it, grants the first
 * reward through the earn, gacha or alert panels, and returns the view to the pool. Close pools
 * every listed view, so views are reused across openings and not destroyed.
 */
using DG.Tweening;
using VELTEVEX.Models;
using VELTEVEX.Modules.LocalNotificationModule;
using VELTEVEX.Services;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Melsatra;
using Melsatra.MailService;
using System;

namespace VELTEVEX.Views
{
    using VELTEVEX.Business;
    using System.Collections;
    using UnityEngine.EventSystems;

    public class ServerMailPanelView : BasePanelView
    {
        public List<ServerMailElementView> List = new List<ServerMailElementView>();
        public Queue<ServerMailElementView> CacheQueue = new Queue<ServerMailElementView>();

        public Text MailCountText;

        public LayoutGroup ServerMailElementGrid;
        public GameObject ServerMailElementPrefab;
        public RectTransform CacheElementObject;

        /// <summary>
        /// Resolved lazily from SC on first access and then kept.
        /// </summary>
        private VELTEVEX.Services.ServerMailService _ServerMailService;
        public VELTEVEX.Services.ServerMailService ServerMailService
        {
            get
            {
                if (_ServerMailService == null)
                {
                    _ServerMailService = SC.Resolve<VELTEVEX.Services.ServerMailService>();
                }
                return _ServerMailService;
            }
        }

        /// <summary>
        /// Only the denominator of the count label; nothing here limits the list to this number.
        /// </summary>
        public const int MAX_MAIL_COUNT = 30;
        public void Init()
        {
            ViewManager.ShowLoadingText(true);
            // The callback may run after Init returns, so the scroll reset and RefreshLanguage
            // below can run before the list is filled; the callback refreshes language again once
            // views exist.
            ServerMailService.GetMailList(
                (List<MailInfo> mailInfoList) =>
                {
                    // Views are appended to whatever List holds; Close empties it, so an Init
                    // after a Close starts from an empty list.
                    for (int i = 0; i < mailInfoList.Count; i++)
                    {
                        ServerMailElementView view = GetCacheElement();
                        view.transform.SetParent(ServerMailElementGrid.transform);
                        view.transform.localScale = Vector3.one;
                        view.Init(mailInfoList[i]);
                        List.Add(view);
                    }

                    UpdateMailCount();
                    ViewManager.ShowLoadingText(false);
                    RefreshLanguage();
                }
                , false
            );

            RectTransform content = GetComponentInChildren<VerticalLayoutGroup>().GetComponent<RectTransform>();
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0);

            RefreshLanguage();
        }  

        private void UpdateMailCount()
        {
            // For example, 12 listed mails show "12 / 30".
            MailCountText.text = string.Format("{0} / {1}", List.Count, MAX_MAIL_COUNT);
        }

        private void CacheElement(ServerMailElementView view)
        {
            // Moving the view under the cache object takes it out of the grid, so it leaves the
            // visible list without being destroyed.
            view.transform.SetParent(CacheElementObject.transform);
            CacheQueue.Enqueue(view);
        }

        ServerMailElementView GetCacheElement()
        {
            if (CacheQueue.Count > 0)
            {
                ServerMailElementView view = CacheQueue.Dequeue();
                // Detached from the cache parent; the caller then parents it to the grid and
                // resets its scale.
                view.transform.SetParent(null);
                return view;
            }

            // The pool is empty, so a new instance is created.
            GameObject go = GameObject.Instantiate(ServerMailElementPrefab);
            go.transform.localScale = Vector3.one;
            return go.GetComponent<ServerMailElementView>();
        }

        public void CollectMail(ServerMailElementView view)
        {
            ViewManager.ShowLoadingText(true);
            MailService.Instance.RemoveMail(view.MailInfo.MailId, (MailInfo mailInfo)=> {
                // A null result leaves the view listed and only hides the loading text, so the
                // mail stays available to collect again.
                if (mailInfo != null)
                {
                    MailRewardInfo mailRewardInfo = null;
                    if (mailInfo.RewardList.Count > 0)
                    {
                        // Only the first reward entry is granted; later entries are not read.
                        mailRewardInfo = mailInfo.RewardList[0];
                        CollectMailReward(mailRewardInfo);
                    }

                    // The view is pooled and removed from List before the label updates, so the
                    // count drops by one, for example from 12 / 30 to 11 / 30.
                    CacheElement(view);
                    List.Remove(view);
                    UpdateMailCount();
                }
                else
                {
                    Debug.Log("mail info is null maybe server problem");
                }
                ViewManager.ShowLoadingText(false);
            });
        }

        private void CollectMailReward(MailRewardInfo mailRewardInfo)
        {
            // Null input grants nothing.
            if(mailRewardInfo == null)
            {
                return;
            }
            // Currency types open the earn panel under their own currency name, and gem and
            // gem_no_ads both map to Gem. Types not listed here grant nothing visible.
            switch(mailRewardInfo.RewardType)
            {
                case "coin":
                {
                ViewManager.EarnPanelView.Show();
                ViewManager.EarnPanelView.Init("Coin", mailRewardInfo.RewardValue, false, null);
                }
                break;
                case "learning":
                {
                ViewManager.EarnPanelView.Show();
                ViewManager.EarnPanelView.Init("Orb", mailRewardInfo.RewardValue, false, null);
                }
                break;
                case "power_stone":
                {
                ViewManager.EarnPanelView.Show();
                ViewManager.EarnPanelView.Init("PowerStone", mailRewardInfo.RewardValue, false, null);
                }
                break;
                case "gem":
                case "gem_no_ads":
                {
                ViewManager.EarnPanelView.Show();
                ViewManager.EarnPanelView.Init("Gem", mailRewardInfo.RewardValue, false, null);
                }
                break;
                case "tower":
                {
                    // RewardValue is cast to int and used as the piece count for a Common gacha at
                    // cost 0 in Coin; the returned list plays through the gacha animation.
                    var gachaInfoList = UserService.GachaTowerPiece("Coin", 0L, "Common", (int)mailRewardInfo.RewardValue);
                    ViewManager.ShowGachaAnimation(gachaInfoList, null);
                }
                break;
                case "double_speed":
                    {
                        // double_speed turns on the game speed option and confirms it with the
                        // purchase-success alert.
                        UserService.EnableGameSpeed();
                        ViewManager.AlertPanelView.Show();
                        ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), false, null);
                        break;
                    }
                    
            }
        }

        public override void Close()
        {
            // Every listed view returns to the pool before List is cleared, so the next Init
            // reuses them.
            for (int i = 0; i < List.Count; ++i)
            {
                CacheElement(List[i]);
            }
            List.Clear();

            base.Close();
        }

        public override void RefreshLanguage()
        {
            foreach (var view in List)
            {
                view.RefreshLanguage();
            }

            base.RefreshLanguage();
        }
    }
}
