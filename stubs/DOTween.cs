// Stand-in for the DOTween tween library (namespace DG.Tweening): only the three shortcuts the game's
// scripts call. Tweens run on a hidden "[DOTween]" object whose Update advances them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random random = new System.Random();

        public static void DOFade(this AudioSource target, float endValue, float duration)
        {
            float start = target.volume;
            TweenRunner.Run(duration, t => target.volume = Mathf.Lerp(start, endValue, t));
        }

        /// <summary>
        /// Shakes around the start position, the next direction turned by about half a circle give or
        /// take randomness degrees, vibrato times over the duration, fading out and ending at the start.
        /// </summary>
        public static void DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping)
        {
            Vector3 start = target.position;
            int shake = -1;
            double angle = random.NextDouble() * 360;
            TweenRunner.Run(duration, t =>
            {
                if (t >= 1f)
                {
                    target.position = start;
                    return;
                }
                if ((int)(t * vibrato) != shake)
                {
                    shake = (int)(t * vibrato);
                    angle += 180 + (random.NextDouble() * 2 - 1) * randomness;
                }
                float x = (float)Math.Cos(angle * Math.PI / 180) * strength * (1 - t);
                float y = (float)Math.Sin(angle * Math.PI / 180) * strength * (1 - t);
                target.position = start + (snapping ? new Vector3((float)Math.Round(x), (float)Math.Round(y)) : new Vector3(x, y));
            });
        }
    }

    public static class ShortcutExtensions43
    {
        public static void DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float start = target.color.a;
            TweenRunner.Run(duration, t =>
            {
                var color = target.color;
                color.a = Mathf.Lerp(start, endValue, t);
                target.color = color;
            });
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private class Tween
        {
            internal float duration, elapsed;
            internal Action<float> apply;
        }

        private readonly List<Tween> tweens = new List<Tween>();

        /// <summary>A zero duration applies the end value at once; otherwise t runs 0 to 1 as frames pass.</summary>
        internal static void Run(float duration, Action<float> apply)
        {
            if (duration <= 0f)
            {
                apply(1f);
                return;
            }
            var runner = GameObject.Find("[DOTween]")?.GetComponent<TweenRunner>() ?? new GameObject("[DOTween]").AddComponent<TweenRunner>();
            runner.tweens.Add(new Tween { duration = duration, apply = apply });
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                tween.apply(Math.Min(tween.elapsed / tween.duration, 1f));
            }
            tweens.RemoveAll(tween => tween.elapsed >= tween.duration);
        }
    }
}
