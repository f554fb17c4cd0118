// Stand-in for DOTween (DG.Tweening): the settings, controls and DO* shortcuts the game chains on its tweens.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { return s.Place(s.Duration, t, null); }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s.Place(s.Duration, null, callback); }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.Duration += interval;
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { return s.Place(atPosition, t, null); }

        public static Tweener From(this Tweener t, bool isRelative)
        {
            t.SetFrom(isRelative);
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnCompleteCallback = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnKillCallback = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.Delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return SetEase(t, ease, 1.70158f); }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.Ease = ease;
            t.Overshoot = overshoot;
            return t;
        }

        // -1 loops forever; 0 counts as 1.
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return SetLoops(t, loops, t.LoopType); }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.Loops = loops == 0 ? 1 : loops;
            t.LoopType = loopType;
            return t;
        }

        // True: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.Independent = isIndependentUpdate;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.Kill(complete);
            }
        }

        // Tweens play from their creation; this only hands the tween back.
        public static T Play<T>(this T t) where T : Tween { return t; }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (t == null || !t.Active || t.Parent != null)
            {
                return;
            }
            if (changeDelayTo >= 0f)
            {
                t.Delay = changeDelayTo;
            }
            t.Rewind();
            t.ElapsedDelay = includeDelay ? 0f : t.Delay;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            // snapping is ignored in this stub, as it is in the other DOMove shortcuts; in
            // DOTween, true rounds each value the tween sets to a whole number.
            return DOTween.Run(new FloatTweener(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Run(new FloatTweener(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Run(new FloatTweener(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Run(new FloatTweener(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration));
        }

        // Euler angles in degrees; Fast turns each axis the short way round.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3Tweener tweener = new Vector3Tweener(target, () => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration);
            // mode is ignored in this stub, so every rotation takes the short way on each axis; in
            // DOTween, FastBeyond360 can turn more than a full circle, and the axis-add modes add
            // the rotation to the current one.
            tweener.Aim = (start, end) => start + new Vector3(ShortWay(end.x - start.x), ShortWay(end.y - start.y), ShortWay(end.z - start.z));
            return DOTween.Run(tweener);
        }

        private static float ShortWay(float degrees)
        {
            degrees %= 360f;
            return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Run(new Vector3Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Run(new FloatTweener(target, () => target.localScale.x, x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z), endValue, duration));
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Run(new FloatTweener(target, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration));
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // vibrato, randomness and snapping are ignored in this stub; in DOTween, vibrato sets
            // how much the target shakes and randomness how far each shake's direction may vary.
            return DOTween.Run(new ShakeTweener(target, duration, strength, fadeOut));
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Run(new Vector2Tweener(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Run(new ColorTweener(target, () => target.color, c => target.color = c, endValue, duration));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Run(new FloatTweener(target, () => target.alpha, a => target.alpha = a, endValue, duration));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Run(new FloatTweener(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration));
        }

        public static Tweener DOFade(this Outline target, float endValue, float duration)
        {
            return DOTween.Run(new FloatTweener(target, () => target.effectColor.a, a => target.effectColor = new Color(target.effectColor.r, target.effectColor.g, target.effectColor.b, a), endValue, duration));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Run(new FloatTweener(target, () => target.fillAmount, f => target.fillAmount = f, System.Math.Clamp(endValue, 0f, 1f), duration));
        }
    }
}
