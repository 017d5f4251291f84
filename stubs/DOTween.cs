// A small working replacement for DOTween (the tweening library): CanvasGroup.DOFade and
// Transform.DOPunchScale only, stepped frame by frame by the engine stand-in's frame loop.
using System;
using UnityEngine;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Options
{
    /// <summary>A running tween: how long it lasts, how far it has gone, and what it sets at each point
    /// of its way (0 at the start, 1 at the end).</summary>
    public class TweenOptions
    {
        public float duration, elapsed;
        public Action<float> apply;

        /// <summary>One frame further; false once the tween has ended.</summary>
        public bool Step()
        {
            elapsed += Time.deltaTime;
            apply(Math.Min(1, elapsed / duration));
            return elapsed < duration;
        }
    }
}

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = target.alpha;
            Play(duration, t => target.alpha = start + (endValue - start) * t);
        }

        /// <summary>Swings the scale vibrato times about where it was, dying away to rest there at the end.</summary>
        public static void DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 scale = target.localScale;
            Play(duration, t => target.localScale = scale + punch * (float)(Math.Sin(t * Math.PI * vibrato) * (1 - t)));
        }

        static void Play(float duration, Action<float> apply)
        {
            Engine.everyFrame.Add(new TweenOptions { duration = duration, apply = apply }.Step);
        }
    }
}
