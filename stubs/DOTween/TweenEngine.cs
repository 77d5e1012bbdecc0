// Stand-in for DOTween (DG.Tweening): the hook through which the engine stand-in advances tweens.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    internal static class TweenEngine
    {
        static readonly List<Tween> active = new List<Tween>();

        internal static void Add(Tween t) { active.Add(t); }
        internal static void Remove(Tween t) { active.Remove(t); }

        /// <summary>Advances every running tween by the frame's scaled time; called once a frame by StandIn.Engine.</summary>
        internal static void Step(float deltaTime)
        {
            // Tweens made during this step (in callbacks) start on the next one.
            foreach (var t in active.ToArray())
            {
                if (t.killed || t.nested) continue;
                if (t.Advance(deltaTime))
                {
                    if (t.autoKill || t.targetGone) t.killed = true;
                    active.Remove(t);
                }
            }
        }

        /// <summary>Drops every tween; called by StandIn.Engine.Reset.</summary>
        internal static void Clear()
        {
            foreach (var t in active) t.killed = true;
            active.Clear();
        }

        /// <summary>DOTween's easing curves (overshoot 1.70158 for OutBack).</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * (Math.PI / 2));
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.OutBack: t -= 1; return t * t * ((1.70158f + 1) * t + 1.70158f) + 1;
                default: throw new ArgumentOutOfRangeException(nameof(ease), ease, null);
            }
        }
    }
}
