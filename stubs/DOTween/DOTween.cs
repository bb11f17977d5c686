// Stand-in for DOTween's DOTween class: creates tweens, kills them by target and advances them from UnityEngine.Engine's frame loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InBack,
        OutBack,
        OutBounce
    }

    public enum RotateMode
    {
        Fast
    }

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();

        static DOTween()
        {
            Engine.onTweens += Update;
            Engine.onReset += KillAll;
        }

        /// <summary>
        /// Does nothing in this stub, unlike DOTween, which sets up its settings here; the static
        /// constructor already ties tweens to Engine's frame loop.
        /// </summary>
        public static void Init()
        {
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            // Only targets are matched here; DOTween also kills tweens whose id equals the
            // argument.
            Tweener[] found = tweens.FindAll(t => t.target == targetOrId).ToArray();
            foreach (Tweener tween in found)
            {
                tween.Kill(complete);
            }
            return found.Length;
        }

        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            var tween = new Tweener(target, duration, () => start = getter(), t => setter(lerp(start, endValue, t)));
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tweener tween)
        {
            tweens.Remove(tween);
        }

        private static void KillAll()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                tween.Kill();
            }
        }

        private static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                try
                {
                    tween.Advance(deltaTime, unscaledDeltaTime);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    tween.Kill();
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
