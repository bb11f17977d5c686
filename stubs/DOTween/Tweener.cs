// Stand-in for DOTween's Tweener: one running tween with delay, ease, unscaled-time option and callbacks.
using System;

namespace DG.Tweening
{
    public class Tweener
    {
        internal readonly object target;
        private readonly float duration;
        private readonly Action startup;
        private readonly Action<float> apply;
        private Ease ease = Ease.OutQuad;
        private float delay;
        private bool unscaled;
        private double elapsed;
        private bool started;
        private bool killed;
        private TweenCallback onStart;
        private TweenCallback onUpdate;
        private TweenCallback onComplete;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        public Tweener OnStart(TweenCallback action)
        {
            onStart = action;
            return this;
        }

        public Tweener OnUpdate(TweenCallback action)
        {
            onUpdate = action;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete)
            {
                Start();
                Finish();
                return;
            }
            killed = true;
            DOTween.Remove(this);
        }

        internal void Advance(float deltaTime, float unscaledDeltaTime)
        {
            if (killed)
            {
                return;
            }
            if (target is UnityEngine.Object obj && obj == null)
            {
                Kill();
                return;
            }
            elapsed += unscaled ? unscaledDeltaTime : deltaTime;
            if (!started)
            {
                if (elapsed + 1e-6 < delay)
                {
                    return;
                }
                elapsed -= delay;
                Start();
            }
            if (elapsed + 1e-6 >= duration)
            {
                Finish();
                return;
            }
            apply(Evaluate(ease, (float)(elapsed / duration)));
            onUpdate?.Invoke();
        }

        private void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            startup();
            onStart?.Invoke();
        }

        private void Finish()
        {
            killed = true;
            DOTween.Remove(this);
            apply(1f);
            onUpdate?.Invoke();
            onComplete?.Invoke();
        }

        private static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                case Ease.InBack:
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2f / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return t;
            }
        }
    }
}
