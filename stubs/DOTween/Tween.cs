// Stand-in for DOTween (DG.Tweening): tweens, tweeners and sequences, run by TweenEngine on the engine's scaled frame time.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear = 1, OutSine = 3, OutQuad = 6, OutBack = 27 }

    public abstract class Tween
    {
        internal Ease ease;
        internal int loops = 1;               // -1: forever
        internal bool autoKill = true, playing = true, killed, nested, targetGone;
        internal float elapsed;               // time into the current loop
        int completedLoops;

        internal Tween() { TweenEngine.Add(this); }

        internal abstract float Duration { get; }

        /// <summary>Sets the state at that time into one loop; false when a target is gone.</summary>
        internal abstract bool Goto(float time);

        /// <summary>Called when a loop restarts.</summary>
        internal virtual void Rewind() { }

        /// <summary>Moves a root tween on by dt; true once it is over (completed or its target destroyed).</summary>
        internal bool Advance(float dt)
        {
            if (!playing) return false;
            elapsed += dt;
            float d = Duration;
            while (d > 0 && elapsed >= d && (loops < 0 || completedLoops + 1 < loops))
            {
                if (!Goto(d)) return targetGone = true;
                if (killed) return true;
                elapsed -= d;
                completedLoops++;
                Rewind();
            }
            bool last = elapsed >= d && loops >= 0;
            if (!Goto(last ? d : elapsed)) return targetGone = true;
            return last || killed;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { ease = Ease.OutQuad; }   // DOTween's default ease for tweeners
    }

    /// <summary>A tweener of one value of a target: the start value is read when it first runs.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly UnityEngine.Object target;
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        readonly T to;
        readonly float duration;
        T from;
        bool started;

        internal TweenerCore(UnityEngine.Object target, Func<T> get, Action<T> set, T to, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target; this.get = get; this.set = set; this.to = to; this.duration = duration; this.lerp = lerp;
        }

        internal override float Duration { get { return duration; } }

        internal override bool Goto(float time)
        {
            if (target == null) return false;
            if (!started) { started = true; from = get(); }
            set(time >= duration ? to : lerp(from, to, TweenEngine.Evaluate(ease, time / duration)));
            return true;
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Step { public float at; public Tween tween; public TweenCallback callback; public float last = -1; public bool fired; }

        readonly List<Step> steps = new List<Step>();
        float duration;

        internal Sequence() { ease = Ease.Linear; }

        internal override float Duration { get { return duration; } }

        internal void Add(Tween tween, TweenCallback callback, float length)
        {
            if (tween != null || callback != null) steps.Add(new Step { at = duration, tween = tween, callback = callback });
            duration += length;
        }

        internal override bool Goto(float time)
        {
            // The sequence's own ease maps its time; each nested tween then runs on its own ease.
            float pos = time >= duration ? duration : duration * TweenEngine.Evaluate(ease, time / duration);
            foreach (var s in steps)
            {
                if (s.callback != null)
                {
                    if (s.fired || pos < s.at) continue;
                    s.fired = true;
                    // DOTween's safe mode: an exception in a callback is logged and the sequence goes on.
                    try { s.callback(); } catch (Exception e) { StandIn.Engine.Log?.Invoke("Exception in a tween callback: " + e); }
                    if (killed) return true;
                    continue;
                }
                if (pos < s.at && s.last < 0) continue;
                float local = Math.Clamp(pos - s.at, 0f, s.tween.Duration);
                if (local == s.last) continue;
                s.last = local;
                if (!s.tween.Goto(local)) return false;
            }
            return true;
        }

        internal override void Rewind()
        {
            foreach (var s in steps) { s.last = -1; s.fired = false; }
        }
    }

    public class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }
}
