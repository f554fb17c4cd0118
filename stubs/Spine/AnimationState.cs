// Stand-in for the Spine runtime (spine-csharp 3.6, namespace Spine): skeleton data and an AnimationState that plays animations in time on track entries.
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    /// <summary>
    /// Spine's ExposedList is a collection of its own whose backing array is the public Items
    /// field; this one is a plain List&lt;T&gt; and has no Items.
    /// </summary>
    public class ExposedList<T> : List<T>
    {
    }

    public class EventData
    {
        public EventData(string name) { Name = name; }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Spine's Event also carries the key's Int, Float and String values; this one keeps only its
    /// time and data.
    /// </summary>
    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }

        public float Time { get; private set; }
        public EventData Data { get; private set; }
    }

    public class Animation
    {
        // Keyed events, in order of their times.
        internal readonly List<Event> Events = new List<Event>();

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; set; }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }

        public string Name { get; private set; }
    }

    // A blank skeleton (no file) has every animation asked for, one second long and without events.
    public class SkeletonData
    {
        internal bool Blank;

        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();
        public ExposedList<Skin> Skins { get; } = new ExposedList<Skin>();

        /// <summary>
        /// A null name gives null here, or a new animation named null on a blank skeleton, where
        /// spine-csharp throws ArgumentNullException.
        /// </summary>
        public Animation FindAnimation(string animationName)
        {
            Animation found = Animations.Find(a => a.Name == animationName);
            if (found == null && Blank)
            {
                found = new Animation(animationName, 1f);
                Animations.Add(found);
            }
            return found;
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; private set; }
        private Skin _skin;

        public bool FlipX { get; set; }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;

        public void SetSkin(string skinName)
        {
            Skin skin = Data.Skins.Find(s => s.Name == skinName);
            if (skin == null)
            {
                throw new ArgumentException("Skin not found: " + skinName, "skinName");
            }
            _skin = skin;
        }

        // Nothing is posed: no bones or slots are kept.
        public void SetToSetupPose()
        {
        }
    }

    /// <summary>
    /// Spine's AnimationStateData also keeps mix times for pairs of animations, set with SetMix;
    /// here every entry that follows or replaces another mixes for DefaultMix.
    /// </summary>
    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }

        public SkeletonData SkeletonData { get; private set; }
        public float DefaultMix { get; set; }
    }

    /// <summary>
    /// Spine's TrackEntry raises its own Start, Interrupt, End, Dispose, Complete and Event; this
    /// one has none, so listeners go on the AnimationState.
    /// </summary>
    public class TrackEntry
    {
        internal Animation animation;
        internal bool Loop;
        internal float Delay, TrackTime, MixTime, MixDuration;
        internal float TrackLast = -1f, NextTrackLast = -1f, AnimationLast = -1f, NextAnimationLast = -1f;
        internal TrackEntry Next, MixingFrom;

        public float TrackEnd { get; set; } = float.MaxValue;

        // Where the entry is in its animation: wrapped when looping, held at the end otherwise.
        internal float AnimationTime
        {
            get
            {
                float duration = animation.Duration;
                if (Loop)
                {
                    return duration == 0f ? 0f : TrackTime % duration;
                }
                return Math.Min(TrackTime, duration);
            }
        }
    }

    // Plays on tracks as Spine's AnimationState does: Start when an entry becomes current, Event
    // when the play time passes a keyed event, Complete at each loop's end (or the end of a
    // non-looping animation), End when the entry is replaced or its track cleared. Events raised
    // while others are being raised wait their turn.
    public class AnimationState
    {
        private static readonly Animation _Empty = new Animation("<empty>", 0f);

        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();
        private readonly List<Action> _queue = new List<Action>();
        private bool _draining;

        public AnimationState(AnimationStateData data) { Data = data; }

        public AnimationStateData Data { get; private set; }

        /// <summary>
        /// Spine's AnimationState also raises Interrupt and Dispose; this one raises neither.
        /// </summary>
        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate End;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, Find(animationName), loop);
        }

        private TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry current = Current(trackIndex);
            if (current != null)
            {
                current.Next = null;
                if (current.NextTrackLast == -1f)
                {
                    // Never played: it goes at once, and the new entry follows the one before it.
                    _tracks[trackIndex] = current.MixingFrom;
                    QueueEnd(current);
                    current = current.MixingFrom;
                }
            }
            TrackEntry entry = NewEntry(animation, loop, current);
            SetCurrent(trackIndex, entry);
            Drain();
            return entry;
        }

        // Queues after the last entry of the track; a delay of 0 or less starts it when the one
        // before ends (the current loop's end, for a looping one).
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Animation animation = Find(animationName);
            TrackEntry last = Current(trackIndex);
            while (last != null && last.Next != null)
            {
                last = last.Next;
            }
            TrackEntry entry = NewEntry(animation, loop, last);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                Drain();
            }
            else
            {
                last.Next = entry;
                if (delay <= 0f)
                {
                    float duration = last.animation.Duration;
                    if (duration != 0f)
                    {
                        delay += last.Loop ? duration * (1 + (int)(last.TrackTime / duration)) : duration;
                        delay -= entry.MixDuration;
                    }
                    else
                    {
                        delay = 0f;
                    }
                }
            }
            entry.Delay = delay;
            return entry;
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            TrackEntry entry = SetAnimation(trackIndex, _Empty, false);
            entry.MixDuration = mixDuration;
            entry.TrackEnd = mixDuration;
            return entry;
        }

        private Animation Find(string animationName)
        {
            Animation animation = Data.SkeletonData.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            return animation;
        }

        private TrackEntry Current(int trackIndex)
        {
            while (_tracks.Count <= trackIndex)
            {
                _tracks.Add(null);
            }
            return _tracks[trackIndex];
        }

        private TrackEntry NewEntry(Animation animation, bool loop, TrackEntry last)
        {
            return new TrackEntry { animation = animation, Loop = loop, MixDuration = last == null ? 0f : Data.DefaultMix };
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            TrackEntry from = Current(trackIndex);
            _tracks[trackIndex] = entry;
            if (from != null)
            {
                entry.MixingFrom = from;
                entry.MixTime = 0f;
            }
            _queue.Add(() => { if (Start != null) Start(entry); });
        }

        // Advances the tracks: queued entries whose delay has passed become current, cleared
        // tracks and finished mixes end.
        internal void Update(float delta)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry current = _tracks[i];
                if (current == null)
                {
                    continue;
                }
                current.AnimationLast = current.NextAnimationLast;
                current.TrackLast = current.NextTrackLast;
                float currentDelta = delta;
                if (current.Delay > 0f)
                {
                    current.Delay -= currentDelta;
                    if (current.Delay > 0f)
                    {
                        continue;
                    }
                    currentDelta = -current.Delay;
                    current.Delay = 0f;
                }
                TrackEntry next = current.Next;
                if (next != null)
                {
                    float nextTime = current.TrackLast - next.Delay;
                    if (nextTime >= 0f)
                    {
                        next.Delay = 0f;
                        next.TrackTime = nextTime + delta;
                        current.TrackTime += currentDelta;
                        current.Next = null;
                        SetCurrent(i, next);
                        for (TrackEntry e = next; e.MixingFrom != null; e = e.MixingFrom)
                        {
                            e.MixTime += currentDelta;
                        }
                        continue;
                    }
                }
                else if (current.TrackLast >= current.TrackEnd && current.MixingFrom == null)
                {
                    _tracks[i] = null;
                    QueueEnd(current);
                    continue;
                }
                if (current.MixingFrom != null && UpdateMixingFrom(current, delta))
                {
                    for (TrackEntry from = current.MixingFrom; from != null; from = from.MixingFrom)
                    {
                        QueueEnd(from);
                    }
                    current.MixingFrom = null;
                }
                current.TrackTime += currentDelta;
            }
            Drain();
        }

        // An entry mixed out of ends once the new one has played for its mix duration.
        private bool UpdateMixingFrom(TrackEntry to, float delta)
        {
            TrackEntry from = to.MixingFrom;
            if (from == null)
            {
                return true;
            }
            bool finished = UpdateMixingFrom(from, delta);
            if (to.MixTime > 0f && to.MixTime >= to.MixDuration)
            {
                to.MixingFrom = from.MixingFrom;
                QueueEnd(from);
                return finished;
            }
            from.TrackTime += delta;
            to.MixTime += delta;
            return false;
        }

        // Raises the keyed events passed since the last apply, and Complete.
        internal void Apply()
        {
            foreach (TrackEntry current in _tracks.ToArray())
            {
                if (current == null || current.Delay > 0f)
                {
                    continue;
                }
                float animationTime = current.AnimationTime;
                QueueEvents(current, animationTime);
                current.NextAnimationLast = animationTime;
                current.NextTrackLast = current.TrackTime;
            }
            Drain();
        }

        private void QueueEvents(TrackEntry entry, float animationTime)
        {
            float duration = entry.animation.Duration;
            List<Event> fired = new List<Event>();
            float last = entry.AnimationLast;
            if (entry.Loop && duration != 0f && last > 0f)
            {
                last %= duration;
            }
            if (last > animationTime)
            {
                // Looped round: the events after the last time, then those from the start.
                Collect(entry.animation, last, float.MaxValue, fired);
                last = -1f;
            }
            Collect(entry.animation, last, animationTime, fired);
            float trackLastWrapped = entry.TrackLast % duration;
            int n = 0;
            for (; n < fired.Count && !(fired[n].Time < trackLastWrapped); n++)
            {
                QueueEvent(entry, fired[n]);
            }
            if (entry.Loop ? trackLastWrapped > entry.TrackTime % duration : animationTime >= duration && entry.AnimationLast < duration)
            {
                _queue.Add(() => { if (Complete != null) Complete(entry); });
            }
            for (; n < fired.Count; n++)
            {
                QueueEvent(entry, fired[n]);
            }
        }

        // Events keyed after lastTime, up to and at time.
        private static void Collect(Animation animation, float lastTime, float time, List<Event> fired)
        {
            foreach (Event e in animation.Events)
            {
                if (e.Time > lastTime && e.Time <= time)
                {
                    fired.Add(e);
                }
            }
        }

        private void QueueEvent(TrackEntry entry, Event e)
        {
            _queue.Add(() => { if (Event != null) Event(entry, e); });
        }

        private void QueueEnd(TrackEntry entry)
        {
            _queue.Add(() => { if (End != null) End(entry); });
        }

        private void Drain()
        {
            if (_draining)
            {
                return;
            }
            _draining = true;
            try
            {
                for (int i = 0; i < _queue.Count; i++)
                {
                    _queue[i]();
                }
            }
            finally
            {
                _queue.Clear();
                _draining = false;
            }
        }
    }
}
