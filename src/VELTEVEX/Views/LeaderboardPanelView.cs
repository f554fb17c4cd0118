/*
 * Shows a leaderboard for a map's level, fetched through FacebookService.GetRank, and lets the
 * user switch between the user-centred list and the top list. Rows come from a pool:
 * GetLeaderboardElementView reuses a queued view or instantiates the prefab, and RemoveAllElement
 * releases each shown row, parks it under Cache and queues it again. MakeList clears the current
 * rows before building new ones, and Close also returns every row to the pool.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using VELTEVEX.Business;
using Melsatra.SocialPlatformService;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class LeaderboardPanelView : BasePausePanelView
    {
        public GameObject LeaderboardElementViewPerfab;

        public GameObject Cache;

        public Image ImageDisableYourRank;

        public Image ImageDisableTopRank;

        public GameObject Grid;

        public Text TitleText;

        private Queue<LeaderboardElementView> _cacheElement;

        /// <summary>
        /// Created on first use, so the pool exists whichever method reaches it first.
        /// </summary>
        private Queue<LeaderboardElementView> CacheElement
        {
            get
            {
                if (_cacheElement == null)
                {
                    _cacheElement = new Queue<LeaderboardElementView>();
                }

                return _cacheElement;
            }
        }

        private List<FacebookService.FBRankInfo> _topList;

        private List<FacebookService.FBRankInfo> _userList;

        private int _currentRank;

        private List<LeaderboardElementView> _elementList;

        private List<LeaderboardElementView> ElementList
        {
            get
            {
                if (_elementList == null)
                {
                    _elementList = new List<LeaderboardElementView>();
                }

                return _elementList;
            }
        }

        /// <summary>
        /// A pooled row is preferred; the prefab is instantiated only when the queue is empty, and
        /// the caller must reparent the row.
        /// </summary>
        private LeaderboardElementView GetLeaderboardElementView()
        {
            if (CacheElement.Count > 0)
            {
                return CacheElement.Dequeue();
            }

            GameObject go = Instantiate(LeaderboardElementViewPerfab);
            return go.GetComponent<LeaderboardElementView>();
        }

        /// <summary>
        /// Release clears each row's texture and its stored picture request, so a late answer for a
        /// row's old entry is dropped after reuse.
        /// </summary>
        private void RemoveAllElement()
        {
            for (int i = 0; i < ElementList.Count; i++)
            {
                ElementList[i].Release();
                ElementList[i].transform.SetParent(Cache.transform, false);
                CacheElement.Enqueue(ElementList[i]);
            }

            // Unloading runs only when rows were actually removed, so building the first list
            // skips it.
            if (ElementList.Count > 0)
            {
                ElementList.Clear();

                Resources.UnloadUnusedAssets();
            }
        }

        public void Init(Map map)
        {
            ViewManager.ShowLoadingText(true);

            // Any MapLevel other than "Normal" counts as hard, giving the HardMapText title and
            // level 2 below.
            string mapLevelText = map.MapLevel == "Normal" ? "NormalMapText" : "HardMapText";
            TitleText.text = String.Format("{0} : {1}", UserService.GetEnemyText("Name", map.BossEnemyId), UserService.GetUIText(mapLevelText));

            int level = map.MapLevel == "Normal" ? 1 : 2;
            // On failure only the loading text is hidden and the stored lists keep their earlier
            // values; on success the user-centred list is shown first.
            FacebookService.GetRank(level, delegate(bool success, List<FacebookService.FBRankInfo> topList, List<FacebookService.FBRankInfo> userList, int currentRank)
            {
                ViewManager.ShowLoadingText(false);
                
                if(success)
                {
                    _topList = topList;
                    _userList = userList;
                    _currentRank = currentRank;

                    OnBtnYourRankClick();
                }
            });
            // This runs right after the request starts, before the rank callback may arrive.
            RefreshLanguage();
        }

        public void OnBtnYourRankClick()
        {
            SoundManager.PlayButtonGeneral();
            MakeList(_userList);

            ImageDisableYourRank.gameObject.SetActive(true);
            ImageDisableTopRank.gameObject.SetActive(false);
        }

        public void OnBtnTopRankClick()
        {
            SoundManager.PlayButtonGeneral();
            MakeList(_topList);

            ImageDisableYourRank.gameObject.SetActive(false);
            ImageDisableTopRank.gameObject.SetActive(true);
        }

        private void MakeList(List<FacebookService.FBRankInfo> list)
        {
            RemoveAllElement();

            // A null list, as before any successful fetch, leaves the panel empty after the rows
            // are cleared.
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    LeaderboardElementView element = GetLeaderboardElementView();
                    // A row is highlighted when its Rank equals _currentRank, so with current rank
                    // 7 only the rank-7 row gets the selected background.
                    element.Init(list[i], _currentRank == list[i].Rank);
                    element.transform.SetParent(Grid.transform, false);
                    ElementList.Add(element);
                }
            }
        }

        /// <summary>
        /// Rows go back to the pool on close so the next Init starts with no stale entries.
        /// </summary>
        public override void Close()
        {
            base.Close();

            RemoveAllElement();
        }
    }

}
