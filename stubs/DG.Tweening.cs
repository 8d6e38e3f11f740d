// Stand-in for DOTween (DG.Tweening): tweens that EngineLoop advances each frame through DOTween.ManualUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Easing curves. OutQuad is DOTween's default for tweeners.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InCirc,
        OutCirc,
        InOutBack,
        InOutCubic,
        InQuint
    }

    public enum PathType
    {
        CatmullRom
    }

    public enum PathMode
    {
        Full3D,
        TopDown2D
    }

    /// <summary>
    /// A running animation. Positions are in seconds. There are no delays (SetDelay is not offered).
    /// </summary>
    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool isPlaying = true;
        internal bool speedBased;
        internal bool hasStart;
        internal bool isComplete;
        internal bool isKilled;
        internal Sequence owner;
        internal UnityEngine.Object target;
        internal TweenCallback onComplete;
        internal TweenCallback<int> onWaypointChange;

        /// <summary>How far the tween moves, for SetSpeedBased.</summary>
        internal virtual float Distance => 0;

        /// <summary>Speed-based tweens take Distance / speed once their start is known.</summary>
        internal float Duration => speedBased && hasStart ? (duration > 0 ? Distance / duration : 0) : duration;

        internal bool TargetGone => target is not null && target == null;

        /// <summary>Reads start values (first update, unless From/ChangeValues already set them).</summary>
        internal abstract void Startup();

        /// <summary>Applies the value at position (seconds, 0..Duration).</summary>
        internal abstract void Goto(float position);

        internal void Rewind()
        {
            elapsed = 0;
            isComplete = false;
            if (hasStart)
            {
                Goto(0);
            }
        }

        internal void Advance(float dt)
        {
            if (!hasStart)
            {
                Startup();
            }
            elapsed = Math.Min(elapsed + dt, Duration);
            Goto(elapsed);
            if (elapsed >= Duration)
            {
                Complete();
            }
        }

        internal void Complete()
        {
            isComplete = true;
            onComplete?.Invoke();
            // A Restart inside OnComplete clears isComplete, so the tween lives on.
            if (isComplete && autoKill && owner == null)
            {
                isKilled = true;
            }
        }

        internal static float Eval(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    t *= 2;
                    if (t < 1)
                    {
                        return 0.5f * (t * t * ((s + 1) * t - s));
                    }
                    t -= 2;
                    return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                default: return -t * (t - 2);
            }
        }

        internal float EasedFraction(float position)
        {
            float d = Duration;
            float t = d <= 0 ? 1 : Math.Clamp(position / d, 0, 1);
            return Eval(ease, t);
        }
    }

    /// <summary>
    /// A tween of one value from a start to an end.
    /// </summary>
    public abstract class Tweener : Tween
    {
        /// <summary>Sets a new end value (and duration if &gt; 0) and rewinds, without pausing.</summary>
        public abstract Tweener ChangeEndValue(object newEndValue, float newDuration = -1);

        /// <summary>Sets new start and end values (and duration if &gt; 0) and rewinds, without pausing.</summary>
        public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1);

        internal abstract void MakeFrom();
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, float> distance;
        private T start;
        private T end;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, float> distance)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.distance = distance;
        }

        internal override float Distance => distance(start, end);

        internal override void Startup()
        {
            start = getter();
            hasStart = true;
        }

        internal override void Goto(float position)
        {
            setter(lerp(start, end, EasedFraction(position)));
        }

        internal override void MakeFrom()
        {
            T current = getter();
            start = end;
            end = current;
            hasStart = true;
            setter(start);
        }

        public override Tweener ChangeEndValue(object newEndValue, float newDuration = -1) => Change(hasStart, start, newEndValue, newDuration);

        public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1) =>
            Change(true, (T)newStartValue, newEndValue, newDuration);

        private Tweener Change(bool startKnown, T newStart, object newEndValue, float newDuration)
        {
            if (!isKilled)
            {
                start = newStart;
                end = (T)newEndValue;
                hasStart = startKnown;
                if (newDuration > 0)
                {
                    duration = newDuration;
                }
                Rewind();
            }
            return this;
        }
    }

    /// <summary>
    /// Moves a transform's localPosition along a Catmull-Rom curve that starts at its current position.
    /// </summary>
    internal sealed class PathTweener : Tween
    {
        private readonly Transform transform;
        private readonly Vector3[] waypoints;
        private Vector3[] points;
        private float[] lengths;
        private float total;
        private int lastWaypoint = -1;

        internal PathTweener(Transform transform, Vector3[] waypoints, float duration)
        {
            this.transform = transform;
            this.waypoints = waypoints;
            this.duration = duration;
        }

        internal override float Distance => total;

        internal override void Startup()
        {
            points = new Vector3[waypoints.Length + 1];
            points[0] = transform.localPosition;
            Array.Copy(waypoints, 0, points, 1, waypoints.Length);
            lengths = new float[points.Length];
            total = 0;
            for (int i = 1; i < points.Length; i++)
            {
                // Segment lengths are straight-line distances between consecutive points, so speed
                // along a bent Catmull-Rom segment is not even in this stub, unlike DOTween, which
                // measures the curve itself (sampled at the path's resolution) to move at a
                // constant pace.
                total += Dist(points[i - 1], points[i]);
                lengths[i] = total;
            }
            hasStart = true;
        }

        internal override void Goto(float position)
        {
            float dist = EasedFraction(position) * total;
            int seg = 1;
            while (seg < points.Length - 1 && lengths[seg] < dist)
            {
                seg++;
            }
            if (points.Length == 1)
            {
                transform.localPosition = points[0];
            }
            else
            {
                float len = lengths[seg] - lengths[seg - 1];
                float u = len <= 0 ? 1 : Math.Clamp((dist - lengths[seg - 1]) / len, 0, 1);
                transform.localPosition = CatmullRom(P(seg - 2), P(seg - 1), P(seg), P(seg + 1), u);
            }
            int reached = dist >= total ? points.Length - 1 : seg - 1;
            while (lastWaypoint < reached)
            {
                lastWaypoint++;
                onWaypointChange?.Invoke(lastWaypoint);
            }
        }

        private Vector3 P(int i)
        {
            return points[Math.Clamp(i, 0, points.Length - 1)];
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return new Vector3(CR(p0.x, p1.x, p2.x, p3.x, t, t2, t3), CR(p0.y, p1.y, p2.y, p3.y, t, t2, t3), CR(p0.z, p1.z, p2.z, p3.z, t, t2, t3));
        }

        private static float CR(float a, float b, float c, float d, float t, float t2, float t3)
        {
            return 0.5f * (2 * b + (c - a) * t + (2 * a - 5 * b + 4 * c - d) * t2 + (3 * b - a - 3 * c + d) * t3);
        }

        internal static float Dist(Vector3 a, Vector3 b)
        {
            float x = b.x - a.x, y = b.y - a.y, z = b.z - a.z;
            return (float)Math.Sqrt(x * x + y * y + z * z);
        }
    }

    /// <summary>
    /// Tweens, intervals and callbacks played one after another; its ease applies to the whole timeline.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            /// <summary>
            /// fired is never cleared, and Goto only drives children forward, so after Restart a
            /// Sequence in this stub fires none of its callbacks again and skips children already
            /// complete, unlike DOTween, which replays the whole timeline.
            /// </summary>
            public bool fired;
        }

        private readonly List<Item> items = new List<Item>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Add(Tween tween, TweenCallback callback, float length)
        {
            if (tween != null)
            {
                DOTween.active.Remove(tween);
                tween.owner = this;
                length = tween.Duration;
            }
            items.Add(new Item { at = duration, tween = tween, callback = callback });
            duration += length;
        }

        internal override void Startup()
        {
            hasStart = true;
        }

        internal override void Goto(float position)
        {
            float p = Math.Clamp(EasedFraction(position) * duration, 0, duration);
            foreach (Item item in items)
            {
                if (p < item.at)
                {
                    break;
                }
                if (item.callback != null && !item.fired)
                {
                    item.fired = true;
                    item.callback();
                }
                Tween t = item.tween;
                if (t == null || t.isKilled || t.isComplete || t.TargetGone)
                {
                    continue;
                }
                if (!t.hasStart)
                {
                    t.Startup();
                }
                float local = Math.Min(p - item.at, t.Duration);
                t.Goto(local);
                if (local >= t.Duration)
                {
                    t.Complete();
                }
            }
        }

        internal void KillChildren()
        {
            foreach (Item item in items)
            {
                if (item.tween != null)
                {
                    item.tween.isKilled = true;
                }
            }
        }
    }

    /// <summary>
    /// Creates tweens and advances them; EngineLoop calls ManualUpdate every frame.
    /// </summary>
    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Float(getter, setter, endValue, duration, null);
        }

        /// <summary>Advances every playing tween by deltaTime.</summary>
        internal static void ManualUpdate(float deltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.isKilled || !t.isPlaying || t.isComplete)
                {
                    continue;
                }
                if (t.TargetGone)
                {
                    t.isKilled = true;
                    continue;
                }
                try
                {
                    t.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    t.isKilled = true;
                    Debug.LogException(e);
                }
            }
            active.RemoveAll(t => t.isKilled);
        }

        /// <summary>Kills every tween without completing it.</summary>
        internal static void KillAll()
        {
            foreach (Tween t in active)
            {
                t.isKilled = true;
                (t as Sequence)?.KillChildren();
            }
            active.Clear();
        }

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        internal static Tweener Float(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, UnityEngine.Object target)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => Math.Abs(b - a)) { target = target });
        }

        internal static Tweener Vector(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, UnityEngine.Object target)
        {
            return Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, PathTweener.Dist) { target = target });
        }
    }

    /// <summary>
    /// Transform and UI shortcuts.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Float(() => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration, target);
        }

        /// <summary>Path from the current localPosition through path; mode, resolution and colour change nothing here.</summary>
        public static Tween DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color gizmoColor)
        {
            return DOTween.Add(new PathTweener(target, path, duration) { target = target });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Vector(() => target.position, v => target.position = v, endValue, duration, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Vector(() => target.localScale, v => target.localScale = v, endValue, duration, target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Float(() => target.localScale.x, x =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(x, s.y, s.z);
            }, endValue, duration, target);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Float(() => target.localScale.y, y =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(s.x, y, s.z);
            }, endValue, duration, target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Float(() => target.color.a, a =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, a);
            }, endValue, duration, target);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping)
        {
            return DOTween.Float(() => target.value, v => target.value = snapping ? (float)Math.Round(v) : v, endValue, duration, target);
        }
    }

    /// <summary>
    /// Control and chained settings of a created tween; each setting returns the tween. A null or killed tween is
    /// ignored, as in DOTween.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>Stops the tween where it is.</summary>
        public static void Kill(this Tween t)
        {
            if (t == null || t.isKilled)
            {
                return;
            }
            t.isKilled = true;
            (t as Sequence)?.KillChildren();
            DOTween.active.Remove(t);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            return Set(t, x => x.isPlaying = false);
        }

        /// <summary>Rewinds and plays again (a finished tween only if SetAutoKill(false) kept it). The delay
        /// arguments change nothing, as tweens have no delay here.</summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || t.isKilled)
            {
                return;
            }
            t.Rewind();
            t.isPlaying = true;
        }

        /// <summary>For coroutines: waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new TweenWait(t);
        }

        private sealed class TweenWait : YieldInstruction
        {
            private readonly Tween tween;

            public TweenWait(Tween tween)
            {
                this.tween = tween;
            }

            internal override bool keepWaiting => tween != null && !tween.isKilled && !tween.isComplete;
        }

        private static T Set<T>(T t, Action<Tween> apply) where T : Tween
        {
            if (t != null)
            {
                apply(t);
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s?.Add(t, null, 0);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s?.Add(null, callback, 0);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s?.Add(null, null, interval);
            return s;
        }

        /// <summary>Sends the target to the given value now and tweens back to where it was.</summary>
        public static Tweener From(this Tweener t)
        {
            t?.MakeFrom();
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            return Set(t, x => x.onComplete = action);
        }

        /// <summary>Called with each waypoint index a path reaches (0 = where it started).</summary>
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            return Set(t, x => x.onWaypointChange = action);
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            return Set(t, x => x.autoKill = autoKillOnCompletion);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return Set(t, x => x.ease = ease);
        }

        /// <summary>The duration becomes a speed (units per second), or a duration again with false.</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            return Set(t, x => x.speedBased = isSpeedBased);
        }

        /// <summary>Time is never scaled here, so independent update changes nothing.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return t;
        }
    }
}
