// Stand-in for DOTween (DG.Tweening): float tweens with an ease, advanced by the engine's frames.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
}

namespace DG.Tweening
{
    using DG.Tweening.Core;
    using DG.Tweening.Plugins.Options;

    public enum Ease { Linear, InQuad, OutExpo }

    public abstract class Tween
    {
        internal DOSetter<float> setter;
        internal float from, to, duration;
        internal double elapsed;
        internal Ease ease = Ease.Linear;
        internal bool autoKill = true, killed, running, done;

        internal void Play()
        {
            if (!running) Engine.tweens.Add(this);
            running = true;
        }

        internal void Drop()
        {
            Engine.tweens.Remove(this);
            running = false;
        }

        // One frame: the eased value, or exactly the end value on the last frame.
        internal void Advance(float deltaTime)
        {
            if (killed || !running || done) return;
            elapsed += deltaTime;
            if (elapsed >= duration - 1e-6)
            {
                done = true;
                setter(to);
                if (autoKill) Drop();
                return;
            }
            setter(from + (to - from) * Curve((float)(elapsed / duration)));
        }

        float Curve(float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                default: return t;
            }
        }
    }

    public abstract class Tweener : Tween { }

    public static class DOTween
    {
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Start(setter, startValue, endValue, duration);
        }

        // The start value is read from the getter now.
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Start(setter, getter(), endValue, duration);
        }

        static TweenerCore<float, float, FloatOptions> Start(DOSetter<float> setter, float from, float to, float duration)
        {
            var t = new TweenerCore<float, float, FloatOptions> { setter = setter, from = from, to = to, duration = duration };
            t.Play();
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
    }

    public static class TweenExtensions
    {
        // As DOTween, a null tween is ignored.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.setter(t.to);
            t.killed = true;
            t.Drop();
        }

        // Plays it again from its start value.
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t.killed) return;
            t.elapsed = 0;
            t.done = false;
            t.setter(t.from);
            t.Play();
        }
    }
}
