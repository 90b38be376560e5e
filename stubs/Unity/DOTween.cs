// Stand-in for DOTween (DG.Tweening): tweens that interpolate transform values on scaled time, with ease, loops,
// OnComplete, Kill, and sequences built with Insert.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal int completedLoops;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;
        internal object target;

        internal float Eased(float t)
        {
            return ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t);
        }

        /// <summary>Moves the tween to time `t` within the current loop.</summary>
        internal abstract void Goto(float t);

        /// <summary>Back to the values of the loop's start (a new loop restarts).</summary>
        internal abstract void Rewind();

        internal bool TargetGone
        {
            get
            {
                UnityEngine.Object o = target as UnityEngine.Object;
                return !ReferenceEquals(o, null) && o == null;
            }
        }

        /// <summary>Advances by dt; true when finished.</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            while (true)
            {
                if (elapsed < duration)
                {
                    Goto(elapsed);
                    return false;
                }
                Goto(duration);
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    return true;
                }
                elapsed -= duration;
                Rewind();
                if (duration <= 0)
                {
                    return false;
                }
            }
        }

        internal void Complete()
        {
            if (onComplete != null)
            {
                try
                {
                    onComplete();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Func<Vector3, Vector3> endFrom;
        readonly Func<float, Vector3, Vector3> custom;
        bool begun;
        Vector3 start, end;

        internal Tweener(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, Vector3> endFrom,
            Func<float, Vector3, Vector3> custom = null)
        {
            this.target = target;
            this.duration = duration;
            this.getter = getter;
            this.setter = setter;
            this.endFrom = endFrom;
            this.custom = custom;
        }

        internal override void Goto(float t)
        {
            if (!begun)
            {
                begun = true;
                start = getter();
                end = endFrom(start);
            }
            float k = duration <= 0 ? 1 : Eased(Math.Min(1, t / duration));
            setter(custom != null ? custom(k, start) : Vector3.Lerp(start, end, k));
        }

        internal override void Rewind()
        {
            if (begun)
            {
                setter(start);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.active.Remove(t);
            children.Add(new KeyValuePair<float, Tween>(atPosition, t));
            duration = Math.Max(duration, atPosition + t.duration * Math.Max(1, t.loops));
            return this;
        }

        /// <summary>
        /// A sequence's own ease is never applied in this stub, and each child only moves within
        /// its first loop, although Insert counts its loops in the length; DOTween eases the whole
        /// sequence timeline and plays a nested tween's finite loops.
        /// </summary>
        internal override void Goto(float t)
        {
            foreach (KeyValuePair<float, Tween> c in children)
            {
                float local = Math.Max(0, Math.Min(t - c.Key, c.Value.duration));
                if (t >= c.Key)
                {
                    c.Value.Goto(local);
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = children.Count - 1; i >= 0; i--)
            {
                children[i].Value.Rewind();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            active.Add(s);
            return s;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        public static void KillAll() { active.Clear(); }

        /// <summary>Called by the player loop each frame with the scaled frame time.</summary>
        internal static void Tick(float scaledDt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed)
                {
                    active.Remove(t);
                    continue;
                }
                if (t.TargetGone)
                {
                    t.killed = true;
                    active.Remove(t);
                    continue;
                }
                if (t.Advance(scaledDt))
                {
                    active.Remove(t);
                    t.killed = true;
                    t.Complete();
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed)
            {
                return;
            }
            t.killed = true;
            DOTween.active.Remove(t);
            if (complete)
            {
                t.Goto(t.duration);
                t.Complete();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () => target.localScale, v => target.localScale = v, s => endValue));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () => target.localScale, v => target.localScale = v, s => new Vector3(endValue, s.y, s.z)));
        }

        /// <summary>
        /// snapping is ignored here and in DOLocalMoveY and DOAnchorPos; DOTween rounds the tweened
        /// values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new Tweener(target, duration, () => target.position, v => target.position = v, s => new Vector3(s.x, endValue, s.z)));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new Tweener(target, duration, () => target.localPosition, v => target.localPosition = v, s => new Vector3(s.x, endValue, s.z)));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new Tweener(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, s => new Vector3(endValue.x, endValue.y, 0)));
        }

        /// <summary>Shakes the anchored position by up to `strength`, `vibrato` times a second, fading out, ending where it began.</summary>
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // vibrato, randomness and snapping are ignored in this stub: every frame jumps in a
            // fresh random direction from a generator seeded by the target, unlike DOTween, which
            // shakes through about vibrato × duration random points.
            System.Random rng = new System.Random(target.id);
            Tweener t = new Tweener(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, s => s, (k, start) =>
            {
                if (k >= 1)
                {
                    return start;
                }
                float amount = strength * (fadeOut ? 1 - k : 1);
                double angle = rng.NextDouble() * Math.PI * 2;
                return new Vector3(start.x + (float)Math.Cos(angle) * amount, start.y + (float)Math.Sin(angle) * amount, start.z);
            });
            t.ease = Ease.Linear;
            return DOTween.Add(t);
        }
    }
}
