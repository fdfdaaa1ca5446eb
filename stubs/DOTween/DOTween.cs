// Small replacement for DOTween (DG.Tweening): tweens, sequences, eases and the per-frame updater.
// Tweens advance on UnityEngine.Engine.Tick by Time.deltaTime (Time.unscaledDeltaTime after SetUpdate(true)).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core {
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // A tweener of T1 values; T2 and TPlugOptions only name the kind of tween (e.g. a path tween).
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct {
        internal T2 plugData;
        internal TPlugOptions plugOptions;
    }
}

namespace DG.Tweening {
    using DG.Tweening.Core;
    using DG.Tweening.Plugins.Core.PathCore;
    using DG.Tweening.Plugins.Options;

    public delegate void TweenCallback();

    /// <summary>
    /// This stub's Ease has only these values, while DOTween's Ease also has many others, such as
    /// InQuad and OutElastic.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutBack, OutBounce, InOutBounce, InOutElastic }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore }
    public enum RotateMode { Fast }

    public abstract class Tween {
        internal object target;
        internal object id;
        internal float duration;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal bool isPlaying = true;
        internal bool isActive = true;
        internal bool isSequenced;
        internal bool started;
        internal bool completed;
        internal float position;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        protected Tween() {
            TweenManager.Add(this);
        }

        internal float FullDuration {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal bool IsTargetDestroyed {
            get { return target is UnityEngine.Object o && o == null; }
        }

        internal virtual void Startup() { }
        internal abstract void Apply(float easedPercent, float loopTime);

        // Moves the tween to the given time (loops included); returns true when it reached its end.
        internal bool GotoTime(float to) {
            if (!started) {
                started = true;
                Startup();
            }
            bool reachedEnd = to >= FullDuration;
            if (reachedEnd) to = FullDuration;
            float loopTime;
            if (duration <= 0) {
                loopTime = 0;
            } else if (reachedEnd) {
                loopTime = duration;
            } else {
                loopTime = to - duration * (float)Math.Floor(to / duration);
            }
            position = to;
            Apply(duration <= 0 ? 1 : EaseManager.Evaluate(ease, loopTime / duration), loopTime);
            onUpdate?.Invoke();
            if (reachedEnd && !completed) {
                completed = true;
                onComplete?.Invoke();
            }
            return reachedEnd;
        }
    }

    public class Tweener : Tween {
        internal Action startup;
        internal Action<float> apply;
        internal Action makeFrom;

        internal override void Startup() {
            startup?.Invoke();
        }

        internal override void Apply(float easedPercent, float loopTime) {
            apply(easedPercent);
        }
    }

    public sealed class Sequence : Tween {
        private readonly List<Tween> _children = new List<Tween>();
        private readonly List<float> _startTimes = new List<float>();

        internal Sequence() {
            ease = Ease.Linear;
        }

        internal void AppendChild(Tween t) {
            t.isSequenced = true;
            _children.Add(t);
            _startTimes.Add(duration);
            duration += t.FullDuration;
        }

        internal override void Apply(float easedPercent, float loopTime) {
            float time = easedPercent * duration;
            for (int i = 0; i < _children.Count; i++) {
                Tween child = _children[i];
                // A child stays marked completed once it reaches its end. In a sequence with
                // loops, its children are therefore not replayed after the first loop and stay at
                // their end values in this stub, unlike DOTween, which replays them on each loop.
                if (time < _startTimes[i] || child.completed || !child.isActive || child.IsTargetDestroyed) continue;
                child.GotoTime(time - _startTimes[i]);
            }
        }
    }

    public static class DOTween {
        public static Sequence Sequence() {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
            return ShortcutExtensions.Make(null, getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) {
            return ShortcutExtensions.Make(null, getter, setter, endValue, duration, (a, b, k) => (int)Math.Round(a + (b - a) * k));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) {
            return ShortcutExtensions.Make(null, getter, setter, endValue, duration, ShortcutExtensions.LerpVector3);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
            return ShortcutExtensions.Make(null, getter, setter, endValue, duration, ShortcutExtensions.LerpColor);
        }

        // Pauses every tween whose target or id is the given object; returns how many were paused.
        public static int Pause(object targetOrId) {
            // This counts every matching active tween, including ones that were already paused,
            // unlike DOTween, whose Pause counts only the tweens it actually paused.
            return TweenManager.ForEach(targetOrId, t => t.isPlaying = false);
        }
    }

    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween {
            if (!t.started) t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween {
            t.id = id;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            t.onComplete = action;
            return t;
        }

        // Turns the tween around: the target jumps to the end value now and tweens back to where it was.
        public static T From<T>(this T t) where T : Tweener {
            if (!t.started && t.makeFrom != null) {
                t.started = true;
                t.makeFrom();
            }
            return t;
        }

        // Only kept: the moved target is not turned towards the path.
        public static TweenerCore<Vector3, Path, PathOptions> SetLookAt(this TweenerCore<Vector3, Path, PathOptions> t, float lookAhead,
            Vector3? forwardDirection = null, Vector3? up = null) {
            t.plugOptions.lookAhead = lookAhead;
            t.plugOptions.forwardDirection = forwardDirection;
            t.plugOptions.up = up;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) {
            if (!s.started && t != null && t.isActive && !t.isSequenced) {
                TweenManager.Remove(t);
                s.AppendChild(t);
            }
            return s;
        }
    }

    public static class TweenExtensions {
        public static void Kill(this Tween t, bool complete = false) {
            if (t == null || !t.isActive || t.isSequenced) return;
            if (complete && !t.completed && t.loops >= 0 && !t.IsTargetDestroyed) t.GotoTime(t.FullDuration);
            t.isActive = false;
        }

        // Jumps to the given time (loops included) and leaves the tween playing or paused.
        public static void Goto(this Tween t, float to, bool andPlay = false) {
            if (t == null || !t.isActive || t.isSequenced) return;
            t.isPlaying = andPlay;
            t.completed = false;
            if (t.GotoTime(Math.Max(0f, to))) t.isActive = false;
        }
    }

    // Keeps the running tweens and advances them once per engine frame.
    internal static class TweenManager {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static readonly List<Tween> _frame = new List<Tween>();

        static TweenManager() {
            Engine.Tick += Update;
        }

        internal static void Add(Tween t) {
            _tweens.Add(t);
        }

        internal static void Remove(Tween t) {
            _tweens.Remove(t);
        }

        // Runs the action on every live tween whose target or id is the given object (on a copy: callbacks may add tweens).
        internal static int ForEach(object targetOrId, Action<Tween> action) {
            int count = 0;
            if (targetOrId == null) return 0;
            foreach (Tween t in _tweens.ToArray()) {
                if (!t.isActive) continue;
                if (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId)) {
                    action(t);
                    count++;
                }
            }
            return count;
        }

        private static void Update() {
            _frame.Clear();
            _frame.AddRange(_tweens);
            foreach (Tween t in _frame) {
                if (!t.isActive || t.isSequenced) continue;
                if (t.IsTargetDestroyed) {
                    t.isActive = false;
                    continue;
                }
                if (!t.isPlaying) continue;
                float dt = t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                try {
                    if (t.GotoTime(t.position + dt)) t.isActive = false;
                } catch (Exception e) {
                    // DOTween's safe mode: a failing tween is dropped and the frame goes on.
                    t.isActive = false;
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e);
                }
            }
            _tweens.RemoveAll(t => !t.isActive);
        }
    }

    // Robert Penner's easing equations for the eases the game uses.
    internal static class EaseManager {
        internal static float Evaluate(Ease ease, float t) {
            switch (ease) {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    t -= 1;
                    return t * t * (2.70158f * t + 1.70158f) + 1;
                case Ease.OutBounce:
                    return OutBounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f ? (1 - OutBounce(1 - t * 2)) * 0.5f : OutBounce(t * 2 - 1) * 0.5f + 0.5f;
                case Ease.InOutElastic:
                    return InOutElastic(t);
                default:
                    return -t * (t - 2);
            }
        }

        private static float OutBounce(float t) {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        private static float InOutElastic(float t) {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            const float period = 0.3f * 1.5f;
            const float s = period / 4;
            t = t * 2 - 1;
            double wave = Math.Sin((t - s) * (2 * Math.PI) / period);
            if (t < 0) return (float)(-0.5 * Math.Pow(2, 10 * t) * wave);
            return (float)(Math.Pow(2, -10 * t) * wave * 0.5 + 1);
        }
    }
}
