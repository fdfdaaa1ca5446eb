// Small replacement for DOTween (DG.Tweening): the shortcut tweens on engine objects (DOMove, DOScale,
// DOColor, DOPath, ...), the path they follow and the DOKill/DOPause/DOPlay helpers by target.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Plugins.Options {
    public struct PathOptions {
        internal float lookAhead;
        internal Vector3? forwardDirection;
        internal Vector3? up;
    }
}

namespace DG.Tweening.Plugins.Core.PathCore {
    // The waypoints of a path tween, turned into a polyline (Catmull-Rom curves are sampled) walked by length.
    public class Path {
        private readonly PathType _type;
        private readonly Vector3[] _waypoints;
        private readonly int _subdivisions;
        private readonly List<Vector3> _points = new List<Vector3>();
        private readonly List<float> _distances = new List<float>();

        internal Path(PathType type, Vector3[] waypoints, int subdivisions) {
            _type = type;
            _waypoints = waypoints ?? new Vector3[0];
            _subdivisions = Math.Max(1, subdivisions);
        }

        // The path starts where the target is when the tween starts.
        internal void Build(Vector3 start) {
            var all = new List<Vector3> { start };
            all.AddRange(_waypoints);
            _points.Clear();
            _points.Add(start);
            for (int i = 0; i < all.Count - 1; i++) {
                if (_type == PathType.Linear) {
                    _points.Add(all[i + 1]);
                    continue;
                }
                Vector3 p0 = all[Math.Max(i - 1, 0)], p1 = all[i], p2 = all[i + 1], p3 = all[Math.Min(i + 2, all.Count - 1)];
                for (int s = 1; s <= _subdivisions; s++) {
                    _points.Add(CatmullRom(p0, p1, p2, p3, s / (float)_subdivisions));
                }
            }
            _distances.Clear();
            _distances.Add(0);
            for (int i = 1; i < _points.Count; i++) {
                _distances.Add(_distances[i - 1] + (_points[i] - _points[i - 1]).magnitude);
            }
        }

        internal Vector3 GetPoint(float percent) {
            float total = _distances[_distances.Count - 1];
            if (percent <= 0 || total <= 0) return _points[0];
            if (percent >= 1) return _points[_points.Count - 1];
            float d = percent * total;
            int i = 1;
            while (i < _distances.Count - 1 && _distances[i] < d) i++;
            float segment = _distances[i] - _distances[i - 1];
            float k = segment > 0 ? (d - _distances[i - 1]) / segment : 1;
            return _points[i - 1] + (_points[i] - _points[i - 1]) * k;
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }
    }
}

namespace DG.Tweening {
    public static class ShortcutExtensions {
        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp) {
            var t = new Tweener { target = target, duration = duration };
            T start = default(T), end = endValue;
            t.startup = () => start = getter();
            t.apply = k => setter(lerp(start, end, k));
            t.makeFrom = () => {
                end = getter();
                start = endValue;
                setter(start);
            };
            return t;
        }

        internal static float LerpFloat(float a, float b, float k) {
            return a + (b - a) * k;
        }

        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float k) {
            return new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);
        }

        internal static Color LerpColor(Color a, Color b, float k) {
            return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
        }

        // RotateMode.Fast: every euler angle takes the shortest way round to its end value.
        private static Vector3 LerpAngles(Vector3 a, Vector3 b, float k) {
            return new Vector3(a.x + ShortestAngle(a.x, b.x) * k, a.y + ShortestAngle(a.y, b.y) * k, a.z + ShortestAngle(a.z, b.z) * k);
        }

        private static float ShortestAngle(float from, float to) {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        /// <summary>
        /// The snapping argument is ignored in this stub, here and in DOMoveY, DOMoveZ, DOLocalMove
        /// and DOBlendableMoveBy, while in DOTween true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
            return Make(target, () => target.position, x => target.position = x, endValue, duration, LerpVector3);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) {
            return Make(target, () => target.position.y, y => {
                Vector3 p = target.position;
                p.y = y;
                target.position = p;
            }, endValue, duration, LerpFloat);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) {
            return Make(target, () => target.position.z, z => {
                Vector3 p = target.position;
                p.z = z;
                target.position = p;
            }, endValue, duration, LerpFloat);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
            return Make(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, LerpVector3);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
            return Make(target, () => target.localScale, x => target.localScale = x, endValue, duration, LerpVector3);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) {
            return Make(target, () => target.localScale.x, x => {
                Vector3 s = target.localScale;
                s.x = x;
                target.localScale = s;
            }, endValue, duration, LerpFloat);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
            return Make(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, LerpAngles);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
            return Make(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration, LerpAngles);
        }

        // Shakes the scale towards punch and back (the opposite swing scaled by elasticity), fading out to the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) {
            Vector3 start = Vector3.zero;
            var t = new Tweener { target = target, duration = duration };
            t.startup = () => start = target.localScale;
            t.apply = k => {
                float wave = (float)Math.Sin(k * Math.PI * Math.Max(1, vibrato));
                // This stub uses elasticity as given, while DOTween clamps it to the range 0 to 1.
                if (wave < 0) wave *= elasticity;
                target.localScale = start + punch * (wave * (1 - k));
            };
            return t;
        }

        // Moves by the given amount, adding only this tween's own step each frame so other moves blend in.
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false) {
            Vector3 moved = Vector3.zero;
            var t = new Tweener { target = target, duration = duration };
            t.apply = k => {
                Vector3 step = byValue * k;
                target.position += step - moved;
                moved = step;
            };
            return t;
        }

        /// <summary>
        /// This stub ignores gizmoColor, while in DOTween it sets the colour of the path drawn as a
        /// gizmo while the tween runs.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Ignore, int resolution = 10, Color? gizmoColor = null) {
            return MakePath(target, false, path, duration, pathType, resolution);
        }

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Ignore, int resolution = 10, Color? gizmoColor = null) {
            return MakePath(target, true, path, duration, pathType, resolution);
        }

        private static TweenerCore<Vector3, Path, PathOptions> MakePath(Transform target, bool local, Vector3[] waypoints, float duration, PathType pathType, int resolution) {
            var t = new TweenerCore<Vector3, Path, PathOptions> { target = target, duration = duration };
            t.plugData = new Path(pathType, waypoints, resolution);
            t.startup = () => t.plugData.Build(local ? target.localPosition : target.position);
            t.apply = k => {
                Vector3 p = t.plugData.GetPoint(k);
                if (local) target.localPosition = p;
                else target.position = p;
            };
            return t;
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration) {
            return Make(target, () => target.color, x => target.color = x, endValue, duration, LerpColor);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) {
            return Make(target, () => target.volume, x => target.volume = x, Math.Max(0f, Math.Min(1f, endValue)), duration, LerpFloat);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) {
            return Make(target, () => target.orthographicSize, x => target.orthographicSize = x, endValue, duration, LerpFloat);
        }

        // Kills the tweens of this target; complete=true first jumps them to the end (firing OnComplete).
        public static int DOKill(this Component target, bool complete = false) {
            return TweenManager.ForEach(target, t => t.Kill(complete));
        }

        public static int DOKill(this Material target, bool complete = false) {
            return TweenManager.ForEach(target, t => t.Kill(complete));
        }

        /// <summary>
        /// DOPause and DOPlay here count every matching active tween, whether or not its state
        /// changed, while DOTween counts only the tweens it actually paused or played.
        /// </summary>
        public static int DOPause(this Component target) {
            return TweenManager.ForEach(target, t => t.isPlaying = false);
        }

        public static int DOPlay(this Component target) {
            return TweenManager.ForEach(target, t => t.isPlaying = true);
        }
    }

    public static class ShortcutExtensions43 {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) {
            return ShortcutExtensions.Make(target, () => target.color, x => target.color = x, endValue, duration, ShortcutExtensions.LerpColor);
        }
    }

    public static class ShortcutExtensions46 {
        public static Tweener DOColor(this Image target, Color endValue, float duration) {
            return ShortcutExtensions.Make(target, () => target.color, x => target.color = x, endValue, duration, ShortcutExtensions.LerpColor);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) {
            return ShortcutExtensions.Make(target, () => target.fillAmount, x => target.fillAmount = x, Math.Max(0f, Math.Min(1f, endValue)), duration,
                ShortcutExtensions.LerpFloat);
        }
    }
}
