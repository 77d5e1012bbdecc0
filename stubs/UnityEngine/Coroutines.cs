// Stand-in for Unity's coroutines: IEnumerators stepped once a frame after Update, with nested IEnumerators,
// Coroutine objects, WaitForSeconds (scaled time), custom yield instructions (keepWaiting) and AsyncOperations.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float time;
        float until = -1f;
        public WaitForSecondsRealtime(float time) { this.time = time; }
        public override bool keepWaiting
        {
            get
            {
                // Real time here is the sum of the unscaled steps given to Engine.Frame, so this
                // wait ends after simulated frames rather than after wall-clock time as in Unity.
                if (until < 0f) until = Time.realtimeSinceStartup + time;
                return Time.realtimeSinceStartup < until;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int steppedFrame;
        internal float wakeTime;
        internal object waitingOn;

        // Runs the routine until it yields something to wait on; false when it has ended.
        internal void Step()
        {
            steppedFrame = Time.frameCount;
            while (stack.Count > 0)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (System.Exception e) { Engine.Log?.Invoke("Exception in coroutine of " + owner.GetType().Name + ": " + e); more = false; stack.Clear(); break; }
                if (!more) { stack.Pop(); continue; }
                var y = stack.Peek().Current;
                if (y is IEnumerator inner && !(y is CustomYieldInstruction)) { stack.Push(inner); continue; }
                waitingOn = y;
                if (y is WaitForSeconds w) wakeTime = Time.time + w.seconds;
                return;
            }
            done = true;
        }

        internal bool Ready()
        {
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= wakeTime;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                case Coroutine co: return co.done;
                default: return true;
            }
        }
    }
}

namespace StandIn
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            if (!owner.gameObject.Live) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); co.done = true; return co; }
            running.Add(co);
            co.Step();
            if (co.done) running.Remove(co);
            return co;
        }

        // Once a frame: resumes each coroutine whose wait is over (not those started or resumed this frame).
        internal static void Tick()
        {
            foreach (var co in running.ToArray())
            {
                if (co.done || co.steppedFrame == Time.frameCount || !co.Ready()) continue;
                co.Step();
            }
            running.RemoveAll(c => c.done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running.Where(c => c.owner == owner)) co.done = true;
            running.RemoveAll(c => c.done);
        }

        internal static void Reset() => running.Clear();
    }
}
