// Small working replacement for DOTween, written from how src/ calls it: tweens on Transform,
// RectTransform, SpriteRenderer and UI Image, driven each frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four eases exist in this stub; DOTween's Ease enum has many more, such as InOutQuad and
    /// OutBounce.
    /// </summary>
    public enum Ease { Linear, OutSine, InBack, OutBack }

    public class Tween
    {
        internal Component target;
        internal float duration, elapsed;
        internal bool speedBased, started, alive = true;
        internal Ease? ease;                 // null: DOTween's default, OutQuad
        internal TweenCallback onStart, onComplete;
        internal Func<float> startUp;        // reads the start value, returns the distance to go
        internal Action<float> apply;        // eased position 0..1 (may overshoot)
        internal Action finish;              // sets the exact end value
    }

    public class Tweener : Tween
    {
        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener SetSpeedBased() { speedBased = true; return this; }
        public Tweener OnStart(TweenCallback action) { onStart = action; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static Runner runner;

        private sealed class Runner : MonoBehaviour
        {
            private void Update() => Step(Time.deltaTime);
        }

        internal static void HostReset()
        {
            foreach (Tween t in tweens)
            {
                t.alive = false;
            }
            tweens.Clear();
            runner = null;
        }

        internal static Tweener Add(Component target, float durationOrSpeed, Func<float> startUp, Action<float> apply, Action finish)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            var t = new Tweener { target = target, duration = durationOrSpeed, startUp = startUp, apply = apply, finish = finish };
            tweens.Add(t);
            return t;
        }

        // complete: the killed tweens jump to their end and call OnComplete, as DOKill(true) does.
        internal static int Kill(Component target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (ReferenceEquals(t.target, target))
                {
                    t.alive = false;
                    tweens.Remove(t);
                    n++;
                    if (complete)
                    {
                        t.finish();
                        t.onComplete?.Invoke();
                    }
                }
            }
            return n;
        }

        private static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.alive)
                {
                    continue;
                }
                if (t.target == null || t.target.gameObject == null)
                {
                    t.alive = false;
                    tweens.Remove(t);
                    continue;
                }
                if (!t.started)
                {
                    t.started = true;
                    float distance = t.startUp();
                    if (t.speedBased)
                    {
                        t.duration = t.duration > 0f ? distance / t.duration : 0f;
                    }
                    t.onStart?.Invoke();
                    if (!t.alive)
                    {
                        continue;
                    }
                }
                t.elapsed += dt;
                if (t.elapsed < t.duration)
                {
                    t.apply(Evaluate(t.ease, t.elapsed / t.duration));
                }
                else
                {
                    t.alive = false;
                    tweens.Remove(t);
                    t.finish();
                    t.onComplete?.Invoke();
                }
            }
        }

        private static float Evaluate(Ease? ease, float x)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.OutSine: return Mathf.Sin(x * Mathf.PI / 2f);
                case Ease.InBack: return c3 * x * x * x - c1 * x * x;
                case Ease.OutBack: return 1f + c3 * (x - 1f) * (x - 1f) * (x - 1f) + c1 * (x - 1f) * (x - 1f);
                default: return x * (2f - x);
            }
        }
    }

    public static class TweenExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            ValueTween(t, () => t.localScale, s => t.localScale = s, end, duration, Vector3.Distance, Vector3.LerpUnclamped);

        public static Tweener DOMoveY(this Transform t, float endY, float duration) =>
            FloatTween(t, () => t.position.y, y => { Vector3 p = t.position; t.position = new Vector3(p.x, y, p.z); }, endY, duration);

        private static Tweener FloatTween(Component target, Func<float> get, Action<float> set, float end, float duration) =>
            ValueTween(target, get, set, end, duration, (a, b) => Mathf.Abs(b - a), (a, b, e) => a + (b - a) * e);

        // Tweens one value from where it stands at the start to end: distance gives the length
        // that speed-based tweens divide by their speed, lerp the value at each eased fraction.
        private static Tweener ValueTween<T>(Component target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float> distance, Func<T, T, float, T> lerp)
        {
            T from = default;
            return DOTween.Add(target, duration,
                () => { from = get(); return distance(from, end); },
                e => set(lerp(from, end, e)),
                () => set(end));
        }

        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector3 origin = default;
            Vector3[] points = null;
            Action<Vector3> set = p => t.localPosition = snapping ? new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z) : p;
            Tweener tween = DOTween.Add(t, duration,
                () =>
                {
                    origin = t.localPosition;
                    int n = Math.Max(2, (int)Math.Round(vibrato * duration));
                    points = new Vector3[n + 1];
                    float angle = UnityEngine.Random.Range(0f, 360f);
                    for (int i = 1; i < n; i++)
                    {
                        float s = fadeOut ? strength * (1f - (float)i / n) : strength;
                        angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                        float rad = angle * Mathf.PI / 180f;
                        points[i] = new Vector3(Mathf.Cos(rad) * s, Mathf.Sin(rad) * s, 0f);
                    }
                    return 0f;
                },
                e =>
                {
                    int n = points.Length - 1;
                    float f = Mathf.Clamp(e, 0f, 1f) * n;
                    int i = Math.Min((int)f, n - 1);
                    set(origin + Vector3.LerpUnclamped(points[i], points[i + 1], f - i));
                },
                () => t.localPosition = origin);
            return tween.SetEase(Ease.Linear);
        }

        public static Tweener DOColor(this SpriteRenderer r, Color end, float duration) =>
            ColorTween(r, () => r.color, c => r.color = c, end, duration);

        public static Tweener DOColor(this Image img, Color end, float duration) =>
            ColorTween(img, () => img.color, c => img.color = c, end, duration);

        private static Tweener ColorTween(Component target, Func<Color> get, Action<Color> set, Color end, float duration) =>
            ValueTween(target, get, set, end, duration, ColorDistance, Color.LerpUnclamped);

        public static Tweener DOAnchorPos(this RectTransform rt, Vector2 end, float duration) =>
            ValueTween(rt, () => rt.anchoredPosition, p => rt.anchoredPosition = p, end, duration, Vector2.Distance, Vector2.LerpUnclamped);

        public static Tweener DOAnchorPosY(this RectTransform rt, float endY, float duration) =>
            FloatTween(rt, () => rt.anchoredPosition.y, y => rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y), endY, duration);

        public static int DOKill(this Transform t, bool complete = false) => DOTween.Kill(t, complete);
        /// <summary>
        /// Only the Transform overload takes complete here, and a RectTransform reaches it as a
        /// Transform; DOTween's DOKill takes complete for any component.
        /// </summary>
        public static int DOKill(this RectTransform t) => DOTween.Kill(t);
        public static int DOKill(this SpriteRenderer r) => DOTween.Kill(r);
        public static int DOKill(this Image img) => DOTween.Kill(img);

        private static float ColorDistance(Color a, Color b)
        {
            float dr = a.r - b.r, dg = a.g - b.g, db = a.b - b.b, da = a.a - b.a;
            return Mathf.Sqrt(dr * dr + dg * dg + db * db + da * da);
        }
    }
}
