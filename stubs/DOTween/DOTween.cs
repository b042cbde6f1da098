// Stand-in for DOTween (DG.Tweening): the shortcut tweens the scripts call, sequences, loops and
// kills. Tweens advance with the engine's frames, driven by a hidden behaviour made on first use;
// values move linearly whatever the ease or path type, the end value is set exactly at the end,
// then onComplete runs. A tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InCubic, OutCubic, InQuart, OutQuart, InBack, OutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        public TweenCallback onComplete;
        internal Object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal float elapsed;

        /// <summary>Moves to local time <paramref name="time"/>; true once the tween has ended.</summary>
        internal virtual bool StepTo(float time)
        {
            elapsed = time;
            if (loops >= 0 && time >= duration * loops)
            {
                Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
                return true;
            }
            int cycle = (int)(time / duration);
            float t = time / duration - cycle;
            // LoopType.Incremental falls through as Restart in this stub, so each cycle starts
            // again from the captured start value. In DOTween, each incremental loop instead adds
            // the start-to-end change on top of where the last loop ended.
            Apply(loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1 - t : t);
            return false;
        }

        internal virtual void Apply(float t) { }
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;
        bool begun;

        internal Tweener(Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override void Apply(float t)
        {
            if (!begun)
            {
                begun = true;
                begin();
            }
            apply(t);
        }
    }

    public class Sequence : Tween
    {
        readonly List<(Tween tween, float at, bool done)> items = new List<(Tween, float, bool)>();
        float lastStart;

        public Sequence Append(Tween t)
        {
            lastStart = duration;
            return Add(t);
        }

        public Sequence Join(Tween t) => Add(t);

        Sequence Add(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add((t, lastStart, false));
            duration = Math.Max(duration, lastStart + t.duration);
            return this;
        }

        internal override bool StepTo(float time)
        {
            elapsed = time;
            for (int i = 0; i < items.Count; i++)
            {
                var (tween, at, done) = items[i];
                if (done || time < at) continue;
                if (tween.StepTo(time - at))
                {
                    items[i] = (tween, at, true);
                    tween.onComplete?.Invoke();
                }
            }
            return items.All(x => x.done);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween
        {
            if (driver == null) driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            tweens.Add(tween);
            return tween;
        }

        internal static Tweener To<T>(Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return Add(new Tweener(target, duration, () => start = get(), t => set(t >= 1 ? end : lerp(start, end, t))));
        }

        /// <summary>Kills the target's tweens; with <paramref name="complete"/> each first jumps to its end and calls back.</summary>
        internal static int Kill(Object target, bool complete)
        {
            List<Tween> killed = tweens.Where(t => ReferenceEquals(t.target, target)).ToList();
            foreach (Tween t in killed)
            {
                tweens.Remove(t);
                if (!complete) continue;
                t.Apply(1);
                t.onComplete?.Invoke();
            }
            return killed.Count;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.target is not null && t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (!t.StepTo(t.elapsed + dt)) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    /// <summary>The hidden behaviour that advances the tweens once a frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, () => t.position, v => t.position = v, end, duration, Lerp);

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, () => t.localPosition, v => t.localPosition = v, end, duration, Lerp);

        public static Tweener DOMoveX(this Transform t, float end, float duration) =>
            DOTween.To(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), end, duration, Lerp);

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, () => t.localScale, v => t.localScale = v, end, duration, Lerp);

        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(Vector3.one * end, duration);

        /// <summary>
        /// The mode argument is ignored here and the Euler angles are interpolated component by
        /// component. A turn from 350 to 10 degrees therefore goes the long way, down through 180.
        /// DOTween's RotateMode.Fast takes the shortest way instead.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, duration, Lerp);

        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration, Lerp);

        /// <summary>Moves through the waypoints from the current position, at an even speed along the lines between them.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            var points = new List<Vector3>();
            return DOTween.Add(new Tweener(t, duration, () => points.AddRange(new[] { t.position }.Concat(path)), f =>
            {
                if (f >= 1)
                {
                    t.position = path[path.Length - 1];
                    return;
                }
                float length = 0;
                for (int i = 1; i < points.Count; i++) length += Vector3.Distance(points[i - 1], points[i]);
                float left = f * length;
                for (int i = 1; i < points.Count; i++)
                {
                    float step = Vector3.Distance(points[i - 1], points[i]);
                    if (left <= step || i == points.Count - 1)
                    {
                        t.position = Vector3.LerpUnclamped(points[i - 1], points[i], step == 0 ? 1 : left / step);
                        return;
                    }
                    left -= step;
                }
            }));
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration) =>
            DOTween.To<Vector3>(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, duration, Lerp);

        public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration) =>
            DOTween.To(t, () => t.anchoredPosition.x, x => t.anchoredPosition = new Vector2(x, t.anchoredPosition.y), end, duration, Lerp);

        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration) =>
            DOTween.To(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), end, duration, Lerp);

        public static Tweener DOColor(this Graphic g, Color end, float duration) =>
            DOTween.To(g, () => g.color, c => g.color = c, end, duration, (a, b, f) => Color.Lerp(a, b, f));

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
