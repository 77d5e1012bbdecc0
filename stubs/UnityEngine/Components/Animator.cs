// Stand-in for UnityEngine.Animator: keeps the parameters and time it is given; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        double time;

        public void SetBool(string name, bool value) { bools[name] = value; }

        /// <summary>Set until a transition would consume it; there is no state machine to do so.</summary>
        public void SetTrigger(string name) { triggers.Add(name); }

        public void SetTime(double time) { this.time = time; }
    }
}
