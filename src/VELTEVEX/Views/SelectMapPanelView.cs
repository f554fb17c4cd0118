/*
 * Runs the map-selection panel. The first Init builds one card per group id in _mapGroupSeq and
 * picks the prefab by the group's MapType. Later Inits keep those cards and only call Resubscribe,
 * so progress made in between shows up. When opened with needResumeGame, the panel pauses the game
 * and asks the view manager to resume it on Close. SelectMap, reached from a card button, closes
 * result and selection panels, switches the user's map, resets the map view and enters tower setup
 * mode.
 */
using DG.Tweening;
using VELTEVEX.Business;
using VELTEVEX.Models;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class SelectMapPanelView : BasePanelView
    {
        public List<SelectMapElementView> List = new List<SelectMapElementView>();

        public LayoutGroup SelectMapElementGrid;
        public GameObject SelectMapElementPrefab;
        public GameObject SelectInsaneMapElementPrefab;
        public GameObject SelectElementMapElementPrefab;
        bool _inited;

        bool _needResumeGame;

        /// <summary>
        /// Group ids in display order; cards are appended in this order only on the first Init.
        /// </summary>
        int[] _mapGroupSeq = new int[]
        {
            1,
            2,
            3,
            4,
        };


        /// <summary>
        /// The stored flag is read again by Close, so it governs resuming for this opening only.
        /// </summary>
        public void Init(bool needResumeGame = false)
        {
            _needResumeGame = needResumeGame;
            if (_needResumeGame)
            {
                ViewManager.PauseGame();
            }
            if (!_inited)
            {
                _inited = true;
                foreach (var id in _mapGroupSeq)
                {
                    List.Add(CreateElementView(UserService.GetMapGroup(id)));
                }
            }
            else
            {
                foreach (var view in List)
                {
                    view.Resubscribe();
                }
            }

            // Scrolls the list back to the top on every opening, so a VerticalLayoutGroup must
            // exist among the children.
            RectTransform worldMapRectT = GetComponentInChildren<VerticalLayoutGroup>().GetComponent<RectTransform>();
            worldMapRectT.anchoredPosition = new Vector2(worldMapRectT.anchoredPosition.x, 0);

            RefreshLanguage();
        }

        public SelectMapElementView CreateElementView(MapGroup mapGroup)
        {
            GameObject go = null;
            // Any MapType other than these two names falls back to the standard card prefab.
            if (mapGroup.MapType == "Insane")
            {
                go = GameObject.Instantiate(SelectInsaneMapElementPrefab);
            }
            else if (mapGroup.MapType == "Element")
            {
                go = GameObject.Instantiate(SelectElementMapElementPrefab);
            }
            else
            {
                go = GameObject.Instantiate(SelectMapElementPrefab);
            }
            go.transform.SetParent(SelectMapElementGrid.transform);
            go.transform.localScale = Vector3.one;
            var view = go.GetComponent<SelectMapElementView>();
            // The card's Init ends in Resubscribe, so a new card already shows current progress.
            view.Init(UserService.GetUserMap(mapGroup.NormalMapId), UserService.GetUserMap(mapGroup.HardMapId));
            return view;
        }

        public override void Close()
        {
            // Cards stay in List after closing and only drop their disposables; the next Init
            // resubscribes them instead of rebuilding.
            foreach (var view in List)
            {
                view.ClearDisposables();
            }

            base.Close();
            if (_needResumeGame)
            {
                ViewManager.CheckResumeGame();
            }
        }

        public void SelectMap(int mapId)
        {
            // All result, lose and time-warp panels and this selection panel are closed before the
            // user's map is switched.
            ViewManager.FinishMapPanelView.Close();
            ViewManager.FinishElementMapPanelView.Close();
            ViewManager.LoseWavePanelView.Close();
            ViewManager.LoseElementWavePanelView.Close();
            ViewManager.TimeWarpPanelView.Close();
            ViewManager.SelectMapPanelView.Close();

            UserService.SelectMap(mapId);

            // 清除当前地图上的所有障碍物
            ViewManager.MapView.RestoreAllObstacleView(false);
            // 重新播放不同地图音乐

            SoundManager.PlayMusic("background_music");
            ViewManager.TransitionOverlayView.ShowBlackOutOverlay(null);
            ViewManager.MapView.UpdateMapImage();

            // Selection ends in tower setup mode on the new map, after the map image is updated.
            ViewManager.MainMenuView.EnterTowerSetupMode();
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
