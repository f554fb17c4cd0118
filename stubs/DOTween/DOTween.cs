// Stand-in for DOTween (DG.Tweening): tweens and sequences that interpolate on the stand-in engine's frame loop (UnityEngine.Engine.LateTick).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these eases exist in this stub. DOTween has many more, such as Unset, InOutSine,
    /// InCubic and the elastic and bounce families.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InQuad,
        OutQuad,
        OutCubic,
        InCirc,
        OutCirc,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>
    /// DOTween also offers FastBeyond360, WorldAxisAdd and LocalAxisAdd; in this stub Fast is the
    /// only mode.
    /// </summary>
    public enum RotateMode
    {
        Fast
    }

    public static class DOTween
    {
        // Scales the time of every tween.
        public static float timeScale = 1f;

        private static readonly List<Tween> _Running = new List<Tween>();

        // DOTween's own scene object: when the engine's Reset destroys the scene, the running
        // tweens are dropped with it, neither completed nor killed.
        private static GameObject _Holder;

        /// <summary>
        /// In this stub tweens advance on the engine's LateTick. DOTween's default update type
        /// steps them in Update.
        /// </summary>
        static DOTween()
        {
            Engine.LateTick += Update;
        }

        public static Sequence Sequence()
        {
            return Run(new Sequence());
        }

        // Stops every tween without completing it (unless asked); OnKill still fires.
        public static int KillAll(bool complete = false)
        {
            Tween[] all = _Running.ToArray();
            foreach (Tween t in all)
            {
                t.Kill(complete);
            }
            return all.Length;
        }

        // A new tween plays on its own from the next LateTick, until a sequence takes it.
        internal static T Run<T>(T tween) where T : Tween
        {
            if (_Holder == null)
            {
                Drop();
                _Holder = new GameObject("[DOTween]");
            }
            _Running.Add(tween);
            return tween;
        }

        internal static void Stop(Tween tween)
        {
            _Running.Remove(tween);
        }

        private static void Drop()
        {
            foreach (Tween t in _Running)
            {
                t.Active = false;
            }
            _Running.Clear();
        }

        private static void Update()
        {
            if (_Holder == null)
            {
                Drop();
                return;
            }
            foreach (Tween t in _Running.ToArray())
            {
                if (!t.Active)
                {
                    continue;
                }
                try
                {
                    t.Advance((t.Independent ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: the failing tween is killed, the others go on.
                    Debug.LogException(e);
                    t.Kill(false);
                }
            }
        }
    }

    public abstract class Tween
    {
        internal Sequence Parent;
        internal bool Active = true;
        internal bool Independent;
        internal float Duration, Delay, ElapsedDelay, Elapsed;
        internal int Loops = 1;
        internal LoopType LoopType;
        internal Ease Ease = Ease.OutQuad;
        internal float Overshoot = 1.70158f;
        internal TweenCallback OnCompleteCallback, OnKillCallback;
        internal bool Started, Completed;

        internal float FullDuration { get { return Loops < 0 ? float.PositiveInfinity : Duration * Loops; } }

        internal virtual bool TargetGone { get { return false; } }

        // Reads what the tween starts from, the first time it plays.
        internal virtual void Startup()
        {
        }

        // Shows the tween at a position within one loop.
        internal abstract void Render(int loop, float position);

        // Back to the start, as Restart and a sequence's next loop do.
        internal virtual void Rewind()
        {
            if (Started)
            {
                Render(0, 0f);
            }
            Elapsed = 0f;
            Completed = false;
        }

        internal void Advance(float delta)
        {
            if (TargetGone)
            {
                Kill(false);
                return;
            }
            if (ElapsedDelay < Delay)
            {
                ElapsedDelay += delta;
                if (ElapsedDelay < Delay)
                {
                    return;
                }
                delta = ElapsedDelay - Delay;
            }
            Goto(Elapsed + delta);
            // Killed once complete, unless OnComplete restarted it.
            if (Completed)
            {
                Kill(false);
            }
        }

        internal void Goto(float elapsed)
        {
            if (!Started)
            {
                Started = true;
                Startup();
            }
            Elapsed = Math.Min(elapsed, FullDuration);
            bool end = Elapsed >= FullDuration;
            int loop = end ? Loops - 1 : 0;
            float position = Duration;
            if (!end && Duration > 0f)
            {
                loop = (int)(Elapsed / Duration);
                position = Elapsed - loop * Duration;
            }
            Render(loop, position);
            if (end && !Completed)
            {
                Completed = true;
                Call(OnCompleteCallback);
            }
        }

        internal void Kill(bool complete)
        {
            if (!Active || Parent != null)
            {
                return;
            }
            if (complete && Loops >= 0 && !Completed)
            {
                Goto(FullDuration);
            }
            Active = false;
            DOTween.Stop(this);
            Call(OnKillCallback);
        }

        // As DOTween's safe mode: an error in a callback is logged and the tween goes on.
        internal static void Call(TweenCallback callback)
        {
            try
            {
                if (callback != null)
                {
                    callback();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        // From: the target jumps to the given value at once and tweens back to where it was.
        internal abstract void SetFrom(bool isRelative);
    }

    // A tweener over one value of a target, read at start-up and written through a setter.
    internal abstract class TweenerCore<T> : Tweener
    {
        private readonly UnityEngine.Object _target;
        private readonly Func<T> _getter;
        private readonly Action<T> _setter;
        private T _start, _end;

        // Turns the end value into the one to reach from the start (rotation's shortest way).
        internal Func<T, T, T> Aim;

        internal TweenerCore(UnityEngine.Object target, Func<T> getter, Action<T> setter, T end, float duration)
        {
            _target = target;
            _getter = getter;
            _setter = setter;
            _end = end;
            Duration = duration;
        }

        internal override bool TargetGone { get { return _target == null; } }

        internal abstract T Mix(T from, T to, float t);

        internal abstract T Add(T a, T b);

        internal override void Startup()
        {
            _start = _getter();
            if (Aim != null)
            {
                _end = Aim(_start, _end);
            }
        }

        internal override void SetFrom(bool isRelative)
        {
            T current = _getter();
            _start = isRelative ? Add(current, _end) : _end;
            _end = current;
            Started = true;
            _setter(_start);
        }

        internal override void Render(int loop, float position)
        {
            if (TargetGone)
            {
                return;
            }
            float t = Duration > 0f ? position / Duration : 1f;
            if (LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            float eased = Easing.Evaluate(Ease, t, Overshoot);
            _setter(Mix(_start, _end, LoopType == LoopType.Incremental ? loop + eased : eased));
        }
    }

    internal sealed class FloatTweener : TweenerCore<float>
    {
        internal FloatTweener(UnityEngine.Object target, Func<float> getter, Action<float> setter, float end, float duration)
            : base(target, getter, setter, end, duration)
        {
        }

        internal override float Mix(float from, float to, float t) { return from + (to - from) * t; }

        internal override float Add(float a, float b) { return a + b; }
    }

    internal sealed class Vector2Tweener : TweenerCore<Vector2>
    {
        internal Vector2Tweener(UnityEngine.Object target, Func<Vector2> getter, Action<Vector2> setter, Vector2 end, float duration)
            : base(target, getter, setter, end, duration)
        {
        }

        internal override Vector2 Mix(Vector2 from, Vector2 to, float t) { return new Vector2(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t); }

        internal override Vector2 Add(Vector2 a, Vector2 b) { return a + b; }
    }

    internal sealed class Vector3Tweener : TweenerCore<Vector3>
    {
        internal Vector3Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
            : base(target, getter, setter, end, duration)
        {
        }

        internal override Vector3 Mix(Vector3 from, Vector3 to, float t) { return from + (to - from) * t; }

        internal override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
    }

    internal sealed class ColorTweener : TweenerCore<Color>
    {
        internal ColorTweener(UnityEngine.Object target, Func<Color> getter, Action<Color> setter, Color end, float duration)
            : base(target, getter, setter, end, duration)
        {
        }

        internal override Color Mix(Color from, Color to, float t)
        {
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        internal override Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
    }

    // Shakes a transform's local position around where it started, and ends there.
    internal sealed class ShakeTweener : Tweener
    {
        private static readonly System.Random _Random = new System.Random();

        private readonly Transform _target;
        private readonly Vector3 _strength;
        private readonly bool _fadeOut;
        private Vector3 _start;

        internal ShakeTweener(Transform target, float duration, Vector3 strength, bool fadeOut)
        {
            _target = target;
            _strength = strength;
            _fadeOut = fadeOut;
            Duration = duration;
        }

        internal override bool TargetGone { get { return _target == null; } }

        internal override void Startup() { _start = _target.localPosition; }

        internal override void SetFrom(bool isRelative) { }

        /// <summary>
        /// This stub picks a fresh random offset on each render, with no vibrato or randomness
        /// angle. DOTween's shake moves between a set number of shake points, given by its vibrato
        /// argument.
        /// </summary>
        internal override void Render(int loop, float position)
        {
            if (TargetGone)
            {
                return;
            }
            float left = Duration > 0f ? 1f - position / Duration : 0f;
            float power = _fadeOut ? left : 1f;
            Vector3 offset = new Vector3(Shake(_strength.x), Shake(_strength.y), Shake(_strength.z));
            _target.localPosition = left > 0f ? _start + offset * power : _start;
        }

        private static float Shake(float strength) { return (float)(_Random.NextDouble() * 2.0 - 1.0) * strength; }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            internal float At;
            internal Tween Tween;
            internal TweenCallback Callback;
            internal bool Done;
        }

        // Kept in order of their times, as DOTween sorts them.
        private readonly List<Item> _items = new List<Item>();
        private int _loop;

        internal Sequence()
        {
            // Sequences are linear unless told otherwise, whatever the default ease.
            Ease = Ease.Linear;
        }

        // A nested tween leaves the running list; its delay moves it later, its infinite loops
        // become one.
        internal Sequence Place(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                if (tween.Parent != null || !tween.Active)
                {
                    return this;
                }
                DOTween.Stop(tween);
                tween.Parent = this;
                at += tween.Delay;
                tween.Delay = 0f;
                if (tween.Loops < 0)
                {
                    tween.Loops = 1;
                }
            }
            Duration = Math.Max(Duration, at + (tween != null ? tween.FullDuration : 0f));
            int index = _items.FindIndex(i => i.At > at);
            _items.Insert(index < 0 ? _items.Count : index, new Item { At = at, Tween = tween, Callback = callback });
            return this;
        }

        /// <summary>
        /// In this stub each new loop replays the items forward from the start, whatever the
        /// LoopType. In DOTween a Yoyo sequence plays backwards on its odd loops.
        /// </summary>
        internal override void Render(int loop, float position)
        {
            if (loop > _loop)
            {
                Play(Duration);
                RewindItems();
                _loop = loop;
            }
            Play(position);
        }

        // Fires the callbacks and moves the tweens that the play position has reached.
        private void Play(float position)
        {
            if (Duration > 0f)
            {
                position = Duration * Easing.Evaluate(Ease, position / Duration, Overshoot);
            }
            foreach (Item i in _items.ToArray())
            {
                if (!Active)
                {
                    return;
                }
                if (i.Done || position < i.At)
                {
                    continue;
                }
                if (i.Callback != null)
                {
                    i.Done = true;
                    Call(i.Callback);
                }
                else if (i.Tween.TargetGone)
                {
                    i.Done = true;
                }
                else
                {
                    i.Tween.Goto(position - i.At);
                    i.Done = i.Tween.Completed;
                }
            }
        }

        private void RewindItems()
        {
            for (int n = _items.Count - 1; n >= 0; n--)
            {
                Item i = _items[n];
                i.Done = false;
                if (i.Tween != null && !i.Tween.TargetGone)
                {
                    i.Tween.Rewind();
                }
            }
        }

        internal override void Rewind()
        {
            RewindItems();
            _loop = 0;
            Elapsed = 0f;
            Completed = false;
        }
    }

    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float t, float overshoot)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2.0);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2.0);
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutCirc:
                    t -= 1f;
                    return (float)Math.Sqrt(1f - t * t);
                default:
                    // OutBack: overshoots by the given amount, then settles.
                    t -= 1f;
                    return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
            }
        }
    }
}
