/*
 * Base for components driving a Spine skeleton through a SkeletonAnimation or SkeletonGraphic on
 * the same object, preferring SkeletonAnimation when both exist. Init must run first: it finds the
 * components, optionally swaps skeleton data, re-subscribes to the animation state's events,
 * zeroes the mix time and records the skin names. PlayAnimation stores callbacks that the event
 * handlers forward, all on one track, and one-shot entries get an infinite TrackEnd so they are
 * never removed by time.
 */
using Spine;
using Spine.Unity;

using System;
using System.Collections.Generic;

using UnityEngine;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;
using Animation = Spine.Animation;

public abstract class SkeletonAnimator : MonoBehaviour
{
    /// <summary>
    /// Every play, queue and stop here uses this track, so each new play replaces what is on it.
    /// </summary>
    protected const int DEFAULT_TRACK = 0;

    public SkeletonAnimation SkeletonAnimation { get; set; }
    public SkeletonGraphic SkeletonGraphic { get; set; }

    public string CurrentAnimation { get; set; }

    /// <summary>
    /// Null before Init finds a component; most methods below read it directly, so they need Init
    /// to have run.
    /// </summary>
    protected virtual AnimationState AnimationState
    {
        get
        {
            if (this.SkeletonAnimation != null)
            {
                return this.SkeletonAnimation.AnimationState;
            }

            if (this.SkeletonGraphic != null)
            {
                return this.SkeletonGraphic.AnimationState;
            }

            return null;
        }
    }

    /// <summary>
    /// Set by each PlayAnimation call and replaced by the next, so only the latest play's callbacks
    /// fire.
    /// </summary>
    private Action _startCallback { get; set; }
    private Action _endCallback { get; set; }
    private Action _completeCallback { get; set; }

    private Action<string> _eventCallBack { get; set; }

    /// <summary>
    /// When set, Complete and End reach the callbacks only from this entry, the last of a played
    /// list; null lets them come from any entry.
    /// </summary>
    private TrackEntry _callbackEntry { get; set; }

    protected virtual Skeleton Skeleton
    {
        get
        {
            if (this.SkeletonAnimation != null)
            {
                return this.SkeletonAnimation.Skeleton;
            }

            if (this.SkeletonGraphic != null)
            {
                return this.SkeletonGraphic.Skeleton;
            }

            return null;
        }
    }

    public virtual void Init(string skeletonDataPath = "", string skin = "")
    {
        this.SkeletonAnimation = this.GetComponent<SkeletonAnimation>();
        this.SkeletonGraphic = this.GetComponent<SkeletonGraphic>();

        // Skin names are rebuilt from the current skeleton data on each Init.
        this.SkinsName.Clear();

        if (!string.IsNullOrEmpty(skeletonDataPath))
        {
            this.AssignSkeletonDataAsset(skeletonDataPath);
        }

        // Removing before adding keeps repeated Init calls from attaching the handlers twice;
        // removing a handler that is not attached does nothing.
        this.ClearEvent();
        this.SubscribeEvent();

        // Zero default mix makes each switch cut at once instead of crossfading.
        this.AnimationState.Data.DefaultMix = 0;

        if (this.Skeleton != null)
        {
            foreach (Skin skeletonSkin in this.Skeleton.Data.Skins)
            {
                if (!this.SkinsName.Contains(skeletonSkin.Name))
                {
                    this.SkinsName.Add(skeletonSkin.Name);
                }
            }

            // An empty or unrecorded skin name leaves the current skin in place.
            this.SetSkin(skin);
        }
    }

    public void SetColor(Color color)
    {
        if (this.Skeleton != null)
        {
            this.Skeleton.SetColor(color);
        }
    }

    public Color GetColor()
    {
        if (this.Skeleton != null)
        {
            return this.Skeleton.GetColor();
        }

        return Color.white;
    }

    private HashSet<string> _skinsName;

    /// <summary>
    /// Created on first use, so SetSkin can run before Init and simply finds no names.
    /// </summary>
    private HashSet<string> SkinsName
    {
        get
        {
            if (null == this._skinsName)
            {
                this._skinsName = new HashSet<string>();
            }

            return this._skinsName;
        }
    }

    /// <summary>
    /// Accepts only names recorded by Init; SetToSetupPose resets bones and slots so the new skin's
    /// attachments show at once.
    /// </summary>
    public void SetSkin(string skinName)
    {
        if (!string.IsNullOrEmpty(skinName) &&
            this.SkinsName.Contains(skinName) &&
            this.Skeleton != null)
        {
            this.Skeleton.SetSkin(skinName);
            this.Skeleton.SetToSetupPose();
        }
    }

    /// <summary>
    /// Loads the asset from Resources and reinitializes whichever renderer exists,
    /// SkeletonAnimation first; Clear drops the asset's cached data so Initialize(true) rebuilds
    /// the skeleton from it.
    /// </summary>
    public void AssignSkeletonDataAsset(string skeletonDataPath)
    {
        SkeletonDataAsset skeletonDataAsset =
            Resources.Load(skeletonDataPath) as SkeletonDataAsset;

        if (this.SkeletonAnimation != null)
        {
            this.SkeletonAnimation.skeletonDataAsset =
                skeletonDataAsset;
            this.SkeletonAnimation.skeletonDataAsset.Clear();
            this.SkeletonAnimation.Initialize(true);
        }
        else if (this.SkeletonGraphic != null)
        {
            this.SkeletonGraphic.skeletonDataAsset =
                skeletonDataAsset;
            this.SkeletonGraphic.skeletonDataAsset.Clear();
            this.SkeletonGraphic.Initialize(true);
        }
    }

    public void SubscribeEvent()
    {
        this.AnimationState.Start += this.OnAnimationStart;
        this.AnimationState.End += this.OnAnimationEnd;
        this.AnimationState.Complete += this.OnAnimationComplete;
        this.AnimationState.Event += this.OnEvent;
    }

    public void ClearEvent()
    {
        this.AnimationState.Start -= this.OnAnimationStart;
        this.AnimationState.End -= this.OnAnimationEnd;
        this.AnimationState.Complete -= this.OnAnimationComplete;
        this.AnimationState.Event -= this.OnEvent;
    }

    public void OnAnimationStart(TrackEntry trackEntry)
    {
        // Queued entries also pass through here, so this tracks the animation actually playing.
        this.CurrentAnimation = trackEntry.animation.Name;

        if (this._startCallback != null)
        {
            this._startCallback();
        }
    }

    public void OnAnimationEnd(TrackEntry trackEntry)
    {
        if (this._endCallback != null && (this._callbackEntry == null || this._callbackEntry == trackEntry))
        {
            this._endCallback();
        }
    }

    public void OnAnimationComplete(TrackEntry trackEntry)
    {
        if (this._completeCallback != null && (this._callbackEntry == null || this._callbackEntry == trackEntry))
        {
            this._completeCallback();
        }
    }

    public void OnEvent(TrackEntry trackEntry, Event e)
    {
        if (this._eventCallBack != null)
        {
            this._eventCallBack(e.Data.Name);
        }
    }

    public void SetEventCallback(Action<string> eventCallBack)
    {
        this._eventCallBack = eventCallBack;
    }

    /// <summary>
    /// A looping entry completes every cycle, so its callback goes to End, firing when the loop is
    /// replaced or cleared; a one-shot calls back on Complete once it finishes. Gating is cleared,
    /// so events from any entry reach the callbacks.
    /// </summary>
    public void PlayAnimation(string animation, bool loop = false,
        Action completeCallback = null, Action startCallback = null)
    {
        this._startCallback = startCallback;
        this._callbackEntry = null;

        if (loop)
        {
            this._completeCallback = null;
            this._endCallback = completeCallback;
        }
        else
        {
            this._completeCallback = completeCallback;
            this._endCallback = null;
        }

        TrackEntry trackEntry =
             this.AnimationState.SetAnimation(DEFAULT_TRACK,
             animation, loop);

        if (!loop)
        {
            // Keeps the finished one-shot on the track instead of letting Spine remove it.
            trackEntry.TrackEnd = float.MaxValue;
        }
    }

    public void PlayAnimation(string[] animations, bool loopInLastAnimation,
        Action completeCallback = null, Action startCallback = null)
    {
        this._startCallback = startCallback;

        if (loopInLastAnimation)
        {
            this._completeCallback = null;
            this._endCallback = completeCallback;
        }
        else
        {
            this._completeCallback = completeCallback;
            this._endCallback = null;
        }

        // The first name replaces the track. Later names queue with delay 0, each starting when
        // the previous one ends. Only the last can loop, and only the last calls back.
        for (int i = 0; i < animations.Length; i++)
        {
            if (i == 0)
            {
                // A single name is both first and last, so only then may the first entry loop.
                bool loop = animations.Length == 1 && loopInLastAnimation;
                this._callbackEntry = this.AnimationState.SetAnimation(DEFAULT_TRACK,
                    animations[i], loop);
                if (!loop)
                {
                    this._callbackEntry.TrackEnd = float.MaxValue;
                }
            }
            else if (i < animations.Length - 1)
            {
                this.AnimationState.AddAnimation(DEFAULT_TRACK,
                    animations[i], false, 0).TrackEnd = float.MaxValue;
            }
            else
            {
                // Example: {A, B} with loop true plays A once, queues B looping and gates on B, so
                // the callback fires on End only when B is replaced.
                this._callbackEntry = this.AnimationState.AddAnimation(DEFAULT_TRACK,
                    animations[i], i == animations.Length - 1 && loopInLastAnimation, 0);
            }
        }
    }

    /// <summary>
    /// Leaves callbacks and gating untouched, so a list play's last entry keeps its gating.
    /// </summary>
    public void AppendAnimation(string animation, bool loop = false)
    {
        TrackEntry trackEntry =
            this.AnimationState.AddAnimation(DEFAULT_TRACK,
                animation, loop, 0f);

        if (!loop)
        {
            trackEntry.TrackEnd = float.MaxValue;
        }
    }

    public void FlipAnimation(bool flip)
    {
        if (this.Skeleton != null)
        {
            this.Skeleton.FlipX = flip;
        }
    }

    public void StopAnimation()
    {
        // Zero mix clears track 0 at once.
        this.AnimationState.SetEmptyAnimation(DEFAULT_TRACK, 0);
    }

    public bool HaveAnimation(string animation)
    {
        return this.AnimationState.Data.SkeletonData.FindAnimation(animation) != null;
    }

    /// <summary>
    /// Advances the skeleton manually by the given delta, independent of Unity's own update.
    /// </summary>
    public void UpdateDelta(float deltaTime)
    {
        if (this.SkeletonAnimation != null)
        {
            this.SkeletonAnimation.Update(deltaTime);
        }
        else if (this.SkeletonGraphic != null)
        {
            this.SkeletonGraphic.Update(deltaTime);
        }
    }

    /// <summary>
    /// Returns 0 both for unknown names and when there is no skeleton.
    /// </summary>
    public float GetDuration(string animationName)
    {
        if (this.Skeleton != null)
        {
            Animation animation = this.Skeleton.Data.FindAnimation(animationName);

            if (animation != null)
            {
                return animation.Duration;
            }
        }

        return 0f;
    }
}
