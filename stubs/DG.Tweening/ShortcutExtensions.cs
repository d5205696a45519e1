// Stand-in for DOTween: the shortcut methods that start tweens.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Tweens get/set from the value read at start to 'to'.
        static Tweener Go<T>(Component c, float d, Func<T> get, Action<T> set, Func<T, T, float, T> lerp, T to)
        {
            return Custom(c, d, get, set, (a, t) => lerp(a, to, t), a => to);
        }

        static Tweener Custom<T>(Component c, float d, Func<T> get, Action<T> set, Func<T, float, T> at, Func<T, T> end)
        {
            return DOTween.Add(new Tweener
            {
                target = c,
                duration = d,
                begin = () =>
                {
                    T a = get();
                    return (t, done) => set(done ? end(a) : at(a, t));
                },
            });
        }

        static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        static Tweener Axis(Transform c, float to, float d, bool snap, bool x)
        {
            return Go(c, d, () => x ? c.localPosition.x : c.localPosition.y, v =>
            {
                Vector3 p = c.localPosition;
                v = snap ? MathF.Round(v) : v;
                c.localPosition = x ? new Vector3(v, p.y, p.z) : new Vector3(p.x, v, p.z);
            }, Lerp, to);
        }

        static Tweener Anchor(RectTransform c, float to, float d, bool x)
        {
            return Go(c, d, () => x ? c.anchoredPosition.x : c.anchoredPosition.y, v =>
            {
                Vector2 p = c.anchoredPosition;
                c.anchoredPosition = x ? new Vector2(v, p.y) : new Vector2(p.x, v);
            }, Lerp, to);
        }

        public static Tweener DOScale(this Transform t, Vector3 to, float duration)
        {
            return Go(t, duration, () => t.localScale, v => t.localScale = v, Vector3.LerpUnclamped, to);
        }

        public static Tweener DOScale(this Transform t, float to, float duration)
        {
            return DOScale(t, new Vector3(to, to, to), duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float to, float duration, bool snapping = false)
        {
            return Axis(t, to, duration, snapping, true);
        }

        public static Tweener DOLocalMoveY(this Transform t, float to, float duration, bool snapping = false)
        {
            return Axis(t, to, duration, snapping, false);
        }

        // Shakes the scale by a decaying punch and ends where it started.
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            float back = Mathf.Clamp01(elasticity);
            return Custom(t, duration, () => t.localScale, v => t.localScale = v, (a, k) =>
            {
                float s = Mathf.Sin(k * Mathf.PI * (Math.Max(vibrato, 1) + 1));
                return a + punch * ((1f - k) * (s < 0f ? s * back : s));
            }, a => a);
        }

        /// <summary>
        /// Returns nothing in this stub, whereas DOTween's DOKill returns the number of tweens it
        /// killed.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target, complete);
        }

        public static Tweener DOColor(this SpriteRenderer r, Color to, float duration)
        {
            return Go(r, duration, () => r.color, v => r.color = v, Color.LerpUnclamped, to);
        }

        public static Tweener DOColor(this Text r, Color to, float duration)
        {
            return Go(r, duration, () => r.color, v => r.color = v, Color.LerpUnclamped, to);
        }

        public static Tweener DOColor(this Image r, Color to, float duration)
        {
            return Go(r, duration, () => r.color, v => r.color = v, Color.LerpUnclamped, to);
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 to, float duration)
        {
            return Go(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, Vector2.LerpUnclamped, to);
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float to, float duration)
        {
            return Anchor(t, to, duration, true);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float to, float duration)
        {
            return Anchor(t, to, duration, false);
        }
    }
}
