/*
 * Runs a looping slot-machine spin that shows random element icons and then settles on one element
 * for a skill. Init fills a queue with random icon names and starts a DOTween sequence that never
 * ends on its own. Each pass of the sequence takes the next icon from the queue and slides the
 * icon container down. Stop takes over that sequence's completion handler to play a settle
 * animation. The element chosen is whatever name is at the head of the queue afterwards, which
 * PlayerSkillId and Element both read. The shared queue links the spin, the result and the
 * boss-element match check, so Init must run before Stop or the two properties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
using DG.Tweening;
using Random = UnityEngine.Random;


namespace VELTEVEX.Views
{
    public class SkillSlotElementView : BaseElementView
    {

        public RectTransform SkillIconContianer;
        public GameObject SkillSlot1;
        public Image ImageSkillIcon1;
        public GameObject SkillSlot2;
        public Image ImageSkillIcon2;
        public Image ImageFrame;

        /// <summary>
        /// Cached on first access so later reads skip GetComponent.
        /// </summary>
        CanvasGroup _canvasGroup;
        public CanvasGroup CanvasGroup
        {
            get
            {
                if (_canvasGroup == null)
                {
                    _canvasGroup = GetComponent<CanvasGroup>();
                }
                return _canvasGroup;
            }
        }
        RectTransform _rectTransform;
        public RectTransform RectTransform
        {
            get
            {
                if (_rectTransform == null)
                {
                    _rectTransform = GetComponent<RectTransform>();
                }
                return _rectTransform;
            }
        }
        /// <summary>
        /// The same sprite names are compared in PlayerSkillId and Element to map the shown icon
        /// back to a skill and an element.
        /// </summary>
        const string SlotFire = "icon_slot_fire";
        const string SlotIce = "icon_slot_ice";
        const string SlotThunder = "icon_slot_thunder";
        const string SlotNil = "icon_slot_nil";
        Atlas _uiAtlas;
        Queue<string> _imageQueue;
        Queue<string> ImageQueue
        {
            get
            {
                if (_imageQueue == null)
                {
                    _imageQueue = new Queue<string>();
                }
                return _imageQueue;
            }
        }
        /// <summary>
        /// SlotNil must stay the last entry, because PreGenImageQueue drops it by shrinking the
        /// random range by one.
        /// </summary>
        string[] SlotArr = new string[] { SlotFire, SlotIce, SlotThunder, SlotNil };

        /// <summary>
        /// The one looping spin sequence; Init kills and replaces it, and Stop changes its
        /// completion handler.
        /// </summary>
        Sequence _slotSeq;
        bool _ignoreNil = false;
        /// <summary>
        /// The container's local Y starts each pass at 50 and slides to -50.
        /// </summary>
        const int OrgY = 50;
        const int EndY = -50;
        const string OrgFrameBg = "frame_slot";
        const string PositiveFrameBg = "frame_slot_green";

        string _bossElement;
        /// <summary>
        /// The element argument is kept as the boss element that the landed icon is scored against
        /// in Stop. ignoreNil must be set before PreGenImageQueue runs, since it decides which
        /// names go into the queue.
        /// </summary>
        public void Init(string element, Atlas uiAtlas, bool ignoreNil = false)
        {
            _bossElement = element;
            _ignoreNil = ignoreNil;
            _uiAtlas = uiAtlas;
            PreGenImageQueue();

            ImageFrame.sprite = _uiAtlas.GetSprite(OrgFrameBg);

            // Kills the previous spin so that calling Init again does not leave two loops moving
            // the same container.
            if (this._slotSeq != null)
            {
                this._slotSeq.Kill();
            }
            SkillIconContianer.localPosition = new Vector3(SkillIconContianer.localPosition.x, OrgY, SkillIconContianer.localPosition.z);
            this._slotSeq = DOTween.Sequence();
            // The callback sits at time zero, so it runs on every restart and changes the icons at
            // the start of each slide.
            this._slotSeq.AppendCallback(() =>
            {
                AssignSlot();
            });
            this._slotSeq.Append(SkillIconContianer.DOLocalMoveY(EndY, 0.1f).SetEase(Ease.Linear));
            // Restarting from OnComplete makes the loop run forever, with one 0.1 s slide per
            // icon, until Stop replaces this handler.
            this._slotSeq.OnComplete(() =>
            {
                this._slotSeq.Restart(true);
            });
            // Independent update keeps the spin running even when Time.timeScale is zero.
            this._slotSeq.SetUpdate(true);

            this._slotSeq.Play();
        }
        /// <summary>
        /// Icon 1 shows the name just dequeued and icon 2 previews the new head of the queue.
        /// PlayerSkillId and Element read that same head, so the icon in slot 2 is the one taken as
        /// the result.
        /// </summary>
        void AssignSlot()
        {
            string spriteName = ImageQueue.Dequeue();
            ImageSkillIcon1.sprite = _uiAtlas.GetSprite(spriteName);
            ImageSkillIcon1.SetNativeSize();

            // Refills the queue once it is empty so that Peek below never runs on an empty queue.
            // The refill also replaces the whole queue, so a run of 100 names goes on straight
            // from the last one.
            if (ImageQueue.Count == 0)
            {
                PreGenImageQueue();
            }

            var nextSprite = ImageQueue.Peek();
            ImageSkillIcon2.sprite = _uiAtlas.GetSprite(nextSprite);
            ImageSkillIcon2.SetNativeSize();
        }
        void PreGenImageQueue(int preGenCount = 100)
        {
            ImageQueue.Clear();
            int idx = 0;
            // Random.Range with int bounds leaves out the maximum. For example, with ignoreNil the
            // range is 0..2, so only fire, ice and thunder can be drawn; without it the range is
            // 0..3.
            int rangMax = _ignoreNil ? SlotArr.Length - 1 : SlotArr.Length;
            for (int i = 0; i < preGenCount; i++)
            {
                idx = Random.Range(0, rangMax);
                ImageQueue.Enqueue(SlotArr[idx]);
            }
        }
        /// <summary>
        /// Does nothing, and never calls cb, if Init has not built a spin yet. Otherwise the
        /// current pass finishes its slide first, and the new handler then runs instead of the
        /// restart, which ends the loop.
        /// </summary>
        public void Stop(System.Action cb = null)
        {
            if (this._slotSeq != null)
            {
                this._slotSeq.OnComplete(() =>
                {
                    AssignSlot();

                    // One last AssignSlot and slide is played with a 10-unit overshoot: the
                    // container moves to -60 over 0.15 s and settles back at -50 over 0.05 s.
                    SkillIconContianer.localPosition = new Vector3(SkillIconContianer.localPosition.x, OrgY, SkillIconContianer.localPosition.z);
                    Sequence seq = DOTween.Sequence();
                    seq.Append(SkillIconContianer.DOLocalMoveY(EndY - 10, 0.15f));
                    seq.Append(SkillIconContianer.DOLocalMoveY(EndY, 0.05f));
                    // Element is read right after the final AssignSlot, so it matches the icon now
                    // shown in slot 2. A nil icon counts as Normal.
                    var eleAttRatio = Business.Element.GetElementAttRatio(Element, _bossElement);
                    // Only an attack ratio above 1 against the boss element gives the pulse, the
                    // green frame and the match effect. For other ratios cb fires as soon as the
                    // slide ends.
                    if (eleAttRatio > 1)
                    {
                        seq.Append(ImageSkillIcon2.rectTransform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
                        seq.AppendCallback(() =>
                        {
                            ImageFrame.sprite = _uiAtlas.GetSprite(PositiveFrameBg);
                            PopoverManager.SpawnSlotMatchEffect(transform);
                        });
                        seq.Append(ImageSkillIcon2.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.2f));
                    }
                    seq.SetUpdate(true);
                    seq.Play();
                    seq.OnComplete(() =>
                    {
                        if (cb != null)
                        {
                            cb();
                        }
                    });

                });
            }
        }

        /// <summary>
        /// Maps the head of the queue to a player skill id, and returns 0 for a nil icon or an
        /// empty queue.
        /// </summary>
        public int PlayerSkillId
        {
            get
            {
                if (ImageQueue.Count > 0)
                {
                    var spriteName = ImageQueue.Peek();
                    if (spriteName == SlotFire)
                    {
                        return (int)SkillIdsPlayer.Fire;
                    }
                    else if (spriteName == SlotIce)
                    {
                        return (int)SkillIdsPlayer.Ice;
                    }
                    else if (spriteName == SlotThunder)
                    {
                        return (int)SkillIdsPlayer.Thunder;
                    }
                }
                return 0;
            }
        }
        
        /// <summary>
        /// Maps the head of the queue to an element name, using Lightning for the thunder icon and
        /// Normal for nil or an empty queue.
        /// </summary>
        string Element
        {
            get
            {
                if (ImageQueue.Count > 0)
                {
                    var spriteName = ImageQueue.Peek();
                    if (spriteName == SlotFire)
                    {
                        return Business.Element.Fire;
                    }
                    else if (spriteName == SlotIce)
                    {
                        return Business.Element.Ice;
                    }
                    else if (spriteName == SlotThunder)
                    {
                        return Business.Element.Lightning;
                    }
                }
                return Business.Element.Normal;

            }
        }
    }
}
