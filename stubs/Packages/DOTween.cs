// Stand-in for the DOTween package (DG.Tweening), with the calls that the scripts make: DOMove and
// DOBlendableMoveBy on a transform, SetEase and OnComplete. Tweens run over the frames of
// StandIn.Host, end exactly on their target, then call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two of DOTween's many ease types, Linear and InOutQuint, exist here.
    /// </summary>
    public enum Ease
    {
        Linear,
        InOutQuint
    }

    public abstract class Tween
    {
        private static readonly List<Tween> running = new List<Tween>();
        internal Transform target;
        internal float duration;
        internal float elapsed;
        /// <summary>
        /// A new tween starts out linear here, unlike DOTween, whose default ease is OutQuad.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;

        internal Tween(Transform target, float duration)
        {
            this.target = target;
            this.duration = duration;
            running.Add(this);
        }

        /// <summary>Moves the target to the eased progress (0 to 1) of the tween.</summary>
        internal abstract void Apply(float progress);

        internal float Evaluate(float t)
        {
            if (ease == Ease.InOutQuint)
                return t < 0.5f ? 16f * t * t * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 5) / 2f;
            return t;
        }

        internal static void StepAll(float deltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                if (tween.target == null)
                {
                    running.Remove(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                bool done = tween.elapsed >= tween.duration;
                tween.Apply(done ? 1f : tween.Evaluate(tween.elapsed / tween.duration));
                if (done)
                {
                    running.Remove(tween);
                    if (tween.onComplete != null)
                        tween.onComplete();
                }
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly bool relative;
        private readonly Vector3 value;
        private Vector3 start;
        private bool started;
        private float applied;

        internal Tweener(Transform target, Vector3 value, float duration, bool relative) : base(target, duration)
        {
            this.value = value;
            this.relative = relative;
        }

        internal override void Apply(float progress)
        {
            if (relative)
            {
                // Blendable: only the change since the last step is added, so other moves add up.
                target.position += value * (progress - applied);
                applied = progress;
                return;
            }
            if (!started)
            {
                start = target.position;
                started = true;
            }
            target.position = progress >= 1f ? value : start + (value - start) * progress;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, endValue, duration, false);
        }

        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return new Tweener(target, byValue, duration, true);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
