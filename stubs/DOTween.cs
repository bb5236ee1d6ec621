// Stand-in for DOTween (DG.Tweening): the few tweens that the game's extension methods use
// (move, scale, fade, OnComplete, loops, kill), ticked by the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal Action<float> apply;
        internal float duration, elapsed;
        internal int loops = 1, scene;
        internal TweenCallback onComplete;

        internal bool Tick(float dt)
        {
            elapsed += dt;
            if (elapsed < duration) { apply(elapsed / duration); return false; }
            apply(1);
            if (loops < 0 || --loops > 0) { elapsed = 0; return false; }
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween() { Engine.Frame += Update; }

        internal static Tween Add(object target, float duration, Action<float> apply)
        {
            var t = new Tween { target = target, duration = duration, apply = apply, scene = Engine.scene };
            tweens.Add(t);
            return t;
        }

        static void Update(float dt)
        {
            // A loaded scene drops the old scene's tweens with its objects.
            tweens.RemoveAll(t => t.scene != Engine.scene);
            foreach (Tween t in tweens.ToArray())
                if (tweens.Contains(t) && t.Tick(dt)) tweens.Remove(t);
        }

        /// <summary>Stops every tween on the target without completing it.</summary>
        public static int Kill(object target)
        {
            return tweens.RemoveAll(t => t.target == target);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            // Moves linearly in this stub; DOTween's default ease is OutQuad, so real tweens slow
            // down toward the end. The same holds for DOScale and DOFade here.
            return DOTween.Add(target, duration, p => target.position = Vector3.Lerp(start, endValue, p));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Add(target, duration, p => target.localScale = Vector3.Lerp(start, endValue, p));
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.Add(target, duration, p => target.color = new Color(target.color.r, target.color.g, target.color.b, start + (endValue - start) * p));
        }

        public static Tween OnComplete(this Tween t, TweenCallback action) { t.onComplete = action; return t; }

        /// <summary>-1 loops for ever.</summary>
        public static Tween SetLoops(this Tween t, int loops) { t.loops = loops; return t; }
    }
}
