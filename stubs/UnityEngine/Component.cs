// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour. MonoBehaviour declares none of the
// lifecycle messages: the engine finds them on the game's classes by name (see Lifecycle.cs).
using System;
using System.Collections;
using StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => go.SendMessage(methodName, null);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; Lifecycle.EnabledChanged(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        /// <summary>
        /// Marks the coroutine done whichever behaviour started it, and it leaves the running list
        /// at the next Coroutines.Tick; Unity stops only coroutines started by the MonoBehaviour it
        /// is called on.
        /// </summary>
        public void StopCoroutine(Coroutine routine) => routine.done = true;
        public void StopAllCoroutines() => Coroutines.StopAll(this);
    }
}
