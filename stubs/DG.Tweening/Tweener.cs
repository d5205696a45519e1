// Stand-in for DOTween: tweens advanced each frame by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only six eases exist in this stub; DOTween's Ease has many more, such as the sine, expo and
    /// elastic curves.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutBack, InBack, InCubic, InOutCubic }

    public class Tweener
    {
        internal Component target;
        internal float duration, delay, time;
        internal bool independent;
        internal Ease ease = Ease.OutQuad;
        // Reads the start value and returns the setter (eased t, finished).
        internal Func<Action<float, bool>> begin;
        Action<float, bool> step;

        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener SetDelay(float d) { delay = d; return this; }
        public Tweener SetUpdate(bool isIndependentUpdate) { independent = isIndependentUpdate; return this; }

        // Moves the tween on by dt; false once it is finished or its target is gone.
        internal bool Advance(float dt)
        {
            if (target == null)
            {
                return false;
            }
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f)
                {
                    return true;
                }
                dt = -delay;
                delay = 0f;
            }
            if (step == null)
            {
                step = begin();
            }
            time += dt;
            if (time >= duration)
            {
                step(1f, true);
                return false;
            }
            step(Evaluate(ease, time / duration), false);
            return true;
        }

        internal void Complete()
        {
            if (target != null)
            {
                (step ?? begin())(1f, true);
            }
        }

        static float Evaluate(Ease e, float t)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: t -= 1f; return 1f + (s + 1f) * t * t * t + s * t * t;
                case Ease.InBack: return (s + 1f) * t * t * t - s * t * t;
                case Ease.InCubic: return t * t * t;
                case Ease.InOutCubic:
                    if (t < 0.5f)
                    {
                        return 4f * t * t * t;
                    }
                    t = 2f - 2f * t;
                    return 1f - t * t * t / 2f;
                default: return t * (2f - t);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        static Runner runner;

        internal static void HostReset()
        {
            tweens.Clear();
            runner = null;
        }

        internal static Tweener Add(Tweener t)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Kill(Component target, bool complete)
        {
            foreach (Tweener t in tweens.FindAll(x => ReferenceEquals(x.target, target)))
            {
                tweens.Remove(t);
                if (complete)
                {
                    t.Complete();
                }
            }
        }

        internal class Runner : MonoBehaviour
        {
            void Update()
            {
                // A runner left over from before a reset stays idle.
                if (runner != this)
                {
                    return;
                }
                float scaled = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
                foreach (Tweener t in tweens.ToArray())
                {
                    if (!t.Advance(t.independent ? unscaled : scaled))
                    {
                        tweens.Remove(t);
                    }
                }
            }
        }
    }
}
