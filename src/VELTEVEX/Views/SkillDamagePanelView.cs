/*
 * Plays a queue of player skills against an element boss. Init stores the map, the boss and a
 * finish callback, marks the boss as running its end skill, queues the skill ids and fades the
 * title in. When the fade ends, it shows ElementEffectPanelView, whose callback starts
 * BossTakePlayerSkill. That method triggers one skill effect at a time on the boss and waits one
 * second after each effect before taking the next. A subscription to TotalDamage keeps the damage
 * label current, and an empty queue ends the run.
 */
using System.Collections.Generic;
using DG.Tweening;
using DarkTonic.MasterAudio;
using Melsatra;
using VELTEVEX.Business;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class SkillDamagePanelView : BasePanelView
    {
        public Image ImageTitleBg;
        public Text TextDamageValue;

        ElementBossEnemyView _elementBossEnemyView;
        /// <summary>
        /// Created on first use and cleared in Init, so skills from an earlier run never carry
        /// over.
        /// </summary>
        Queue<int> _skillIdQueue;
        Queue<int> SkillIdQueue
        {
            get
            {
                if (_skillIdQueue == null)
                {
                    _skillIdQueue = new Queue<int>();
                }
                return _skillIdQueue;
            }
        }
        System.Action _finishCB;
        MapView _mapView;
        public void Init(MapView mapView, ElementBossEnemyView elementBossEnemyView, int[] skillIdList, System.Action cb = null)
        {
            _finishCB = cb;
            _mapView = mapView;
            _elementBossEnemyView = elementBossEnemyView;
            _elementBossEnemyView.SetTriggeringEndSkill(true);
            
            UserService.UserData.AssignTempTotalDamage();
            SkillIdQueue.Clear();
            foreach (int skillId in skillIdList)
            {
                SkillIdQueue.Enqueue(skillId);
            }

            CanvasGroup titleCG = ImageTitleBg.GetComponent<CanvasGroup>();
            titleCG.alpha = 0;
            float fromY = 135;
            // The title starts transparent and 10 units below its target Y of 135, then rises and
            // fades in over 0.2 seconds.
            ImageTitleBg.rectTransform.localPosition = new Vector3(ImageTitleBg.rectTransform.localPosition.x, fromY - 10, ImageTitleBg.rectTransform.localPosition.z);
            Sequence s = DOTween.Sequence();
            Sequence sImage = DOTween.Sequence();
            sImage.Insert(0, titleCG.DOFade(1f, 0.2f));
            sImage.Insert(0, ImageTitleBg.rectTransform.DOLocalMoveY(fromY, 0.2f, false));
            s.Append(sImage);
            // SetUpdate(true) runs the tween on unscaled time, so it still plays while the
            // timeScale is 0.
            s.SetUpdate(true);
            s.Play().OnComplete(()=> { 
                ViewManager.ElementEffectPanelView.Show();
                ViewManager.ElementEffectPanelView.Init(ElementEffectPanelView.PlayIndex.Player , () => {
                    BossTakePlayerSkill();
                    });
            });
            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserData, () => UserService.UserData.TotalDamage, OnUpdateDamage));
            OnUpdateDamage();
            RefreshLanguage();
        }

        void OnUpdateDamage()
        {
            TextDamageValue.text = Converters.ShortDamageNumber(UserService.UserData.TotalDamage);
        }

        void BossTakePlayerSkill()
        {
            if (SkillIdQueue.Count == 0)
            {
                // The boss reference is cleared only when a finish callback was given; Close runs
                // in both cases.
                if (_finishCB != null)
                {
                    _elementBossEnemyView = null;
                    _finishCB();
                }
                Close();
            }
            else
            {
                int skillId = SkillIdQueue.Dequeue();
                UserPlayerSkill userPlayerSkill = UserService.GetUserPlayerSkill(skillId);
                PlayerSkillEffect playerSkillEffect = EffectManager.SpawnPlayerSkill("PlayerSkill" + skillId, _elementBossEnemyView.transform.position);
                playerSkillEffect.TriggerEffect(_mapView, userPlayerSkill, _elementBossEnemyView.transform.position, () => { 
                    Sequence s = DOTween.Sequence();
                    s.AppendInterval(1f);
                    s.Play().OnComplete(()=>{
                        BossTakePlayerSkill();
                    });
                });
            }
        }
    }
}
