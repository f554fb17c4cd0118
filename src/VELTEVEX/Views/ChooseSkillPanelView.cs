/*
 * Plays the pick-three-skills sequence. Init resets the three slots and the backgrounds to their
 * start poses and runs an intro, after which each press of the choose button stops the next slot,
 * from left to right. When all three slots have finished stopping, LeaveAnimation fades everything
 * out, closes the panel and passes the chosen ids to the callback given to Init. In auto mode the
 * button is hidden and a coroutine presses it three times.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    public class ChooseSkillPanelView : BasePanelView
    {
        #region variable
        public Image ImageFinishHimBg;
        public Image ImageSlotBg;
        public SkillSlotElementView SkillSlotElementViewLeft;
        public SkillSlotElementView SkillSlotElementViewMiddle;
        public SkillSlotElementView SkillSlotElementViewRight;
        public CanvasGroup BtnChooseSkill;

        private Action<int[]> _cb;
        private bool _canChooseSkill;
        private SkillSlotElementView[] _slotList;
        /// <summary>
        /// _chooseSkillIndex counts presses, and _finishSkillCount counts slots that have finished
        /// stopping; the two differ while stop animations are still running.
        /// </summary>
        private int _chooseSkillIndex;
        private string _element;
        private int _finishSkillCount;
        #endregion

        private SkillSlotElementView[] SlotList
        {
            get
            {
                if (_slotList == null)
                {
                    _slotList = new SkillSlotElementView[3];
                    _slotList[0] = SkillSlotElementViewLeft;
                    _slotList[1] = SkillSlotElementViewMiddle;
                    _slotList[2] = SkillSlotElementViewRight;
                }
                return _slotList;
            }
        }

        public void Init(string element, Action<int[]> cb = null)
        {
            _element = element;
            _cb = cb;
            _chooseSkillIndex = 0;
            _finishSkillCount = 0;
            _canChooseSkill = false;

            BtnChooseSkill.gameObject.SetActive(!UserService.UserData.EnableAuto);

            // Every slot is lined up on the right slot's current y and starts 50 above it.
            var slotPos = SkillSlotElementViewRight.RectTransform.localPosition.y;
            for (int i = 0; i < SlotList.Length; i++)
            {
                var slot = SlotList[i];
                slot.CanvasGroup.alpha = 0;
                slot.RectTransform.localPosition = new Vector3(slot.RectTransform.localPosition.x, slotPos + 50, slot.RectTransform.localPosition.z);
                slot.Init(_element, ViewManager.UIAtlas, (i == 0));
            }


            Color initColor = new Color(1f, 1f, 1f, 0f);
            ImageFinishHimBg.color = initColor;
            ImageSlotBg.color = initColor;
            // The current position is taken as the resting place, and the image starts 100 to the
            // left of it. That is why LeaveAnimation must undo its 10-unit sink, or the panel
            // would drift each round.
            var imageFinishHimBgPos = ImageFinishHimBg.rectTransform.localPosition;
            ImageFinishHimBg.rectTransform.localPosition = new Vector3(imageFinishHimBgPos.x - 100, imageFinishHimBgPos.y, imageFinishHimBgPos.z);
            BtnChooseSkill.alpha = 0;

            var height = this.GetComponent<RectTransform>().GetHeight() / 2;
            // For example, a panel 1000 high gives a footPos of -443, and the button starts 20
            // lower, at -463.
            var footPos = -(height - 57);
            BtnChooseSkill.GetComponent<RectTransform>().localPosition = new Vector3(BtnChooseSkill.GetComponent<RectTransform>().localPosition.x, footPos - 20, BtnChooseSkill.GetComponent<RectTransform>().localPosition.z);


            // The intro fades in the slot background over 0.2 s, then slides and fades in the
            // finish image over 0.5 s, then brings in the slots and then the button, about 1.6 s
            // in all.
            Sequence seq = DOTween.Sequence();
            Sequence seq2 = DOTween.Sequence();
            seq2.Insert(0, ImageFinishHimBg.rectTransform.DOLocalMoveX(imageFinishHimBgPos.x, 0.5f));
            seq2.Insert(0, ImageFinishHimBg.DOColor(Color.white, 0.5f));

            seq.Append(ImageSlotBg.DOFade(1, 0.2f));
            seq.Append(seq2);

            Sequence seq3 = DOTween.Sequence();
            float duration = 0f;
            // Slots start 0.15 s apart. Each fades in over 0.1 s, overshoots to 10 below its rest
            // in 0.2 s and settles back in another 0.2 s, so this part lasts 0.7 s.
            foreach (var slot in SlotList)
            {
                seq3.Insert(duration, slot.CanvasGroup.DOFade(1, 0.1f));
                seq3.Insert(duration, slot.RectTransform.DOLocalMoveY(slotPos - 10, 0.2f));
                seq3.Insert(duration + 0.2f, slot.RectTransform.DOLocalMoveY(slotPos, 0.2f));
                duration += .15f;
            }
            seq.Append(seq3);

            Sequence seq4 = DOTween.Sequence();
            seq4.Insert(0, BtnChooseSkill.DOFade(1, 0.1f));
            seq4.Insert(0, BtnChooseSkill.GetComponent<RectTransform>().DOLocalMoveY(footPos, 0.2f));
            // The update setting of the outer sequence also governs the nested sequences, so the
            // whole intro plays even when Time.timeScale is 0.
            seq.SetUpdate(true);
            seq.Append(seq4);



            // Presses are ignored until the intro ends.
            seq.Play().OnComplete(() => {
                _canChooseSkill = true;

                if (UserService.UserData.EnableAuto)
                {
                    StartCoroutine(AutoSkill());
                }
            });
            RefreshLanguage();
        }

        IEnumerator AutoSkill()
        {
            BtnChooseSkillClick();
            yield return new WaitForSecondsRealtime(0.5f);
            BtnChooseSkillClick();
            yield return new WaitForSecondsRealtime(0.5f);
            BtnChooseSkillClick();
        }

        public void BtnChooseSkillClick()
        {
            if (_canChooseSkill)
            {
                // The index advances at once, so the next press moves to the next slot without
                // waiting for this one to finish stopping.
                SlotList[_chooseSkillIndex].Stop(() => {
                    _finishSkillCount++;
                    // Leaving waits for the third completion, whatever order the slots finish in.
                    if (_finishSkillCount == SlotList.Length)
                    {
                        LeaveAnimation();
                    }
                });
                _chooseSkillIndex++;
                if (_chooseSkillIndex == SlotList.Length)
                {
                    _canChooseSkill = false;
                }
            }
        }

        private void LeaveAnimation()
        {
            List<int> playerSkillIds = new List<int>();

            foreach (var slot in SlotList)
            {
                // Ids that are not above zero are left out, so the array can hold fewer than
                // three, for example 4, 0 and 7 give [4, 7].
                if (slot.PlayerSkillId > 0)
                {
                    playerSkillIds.Add(slot.PlayerSkillId);
                }

                Debug.Log("slot:" + slot.PlayerSkillId);
            }

            Sequence seq = DOTween.Sequence();
            seq.Insert(0, ImageFinishHimBg.DOFade(0, 0.5f));
            seq.Insert(0, ImageFinishHimBg.rectTransform.DOLocalMoveY(ImageFinishHimBg.rectTransform.localPosition.y - 10, 0.5f));
            seq.Insert(0, ImageSlotBg.DOFade(0, 0.5f));
            seq.Insert(0, ImageSlotBg.rectTransform.DOLocalMoveY(ImageSlotBg.rectTransform.localPosition.y - 10, 0.5f));
            seq.Insert(0, BtnChooseSkill.DOFade(0, 0.5f));
            seq.Insert(0, BtnChooseSkill.GetComponent<RectTransform>().DOLocalMoveY(BtnChooseSkill.GetComponent<RectTransform>().localPosition.y - 10, 0.5f));
            foreach (var slot in SlotList)
            {
                seq.Insert(0, slot.CanvasGroup.DOFade(0, 0.5f));
            }
            // The 1.5 s delay keeps the stopped slots on screen before everything fades and sinks
            // 10 over 0.5 s. The button's sink is not undone, because Init sets its position
            // outright.
            seq.SetDelay(1.5f);
            seq.SetUpdate(true);
            seq.Play().OnComplete(() => {
                // Close runs before the callback, so the callback sees the panel already closed.
                // The backgrounds go back up the 10 units they sank, ready for the next round.
                Close();
                ImageFinishHimBg.rectTransform.localPosition += new Vector3(0, 10, 0);
                ImageSlotBg.rectTransform.localPosition += new Vector3(0, 10, 0);
                if(_cb != null)
                {
                    _cb(playerSkillIds.ToArray());
                }
            });
        }
    }
}
