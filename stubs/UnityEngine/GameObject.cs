// Stand-in for UnityEngine.GameObject: a named object holding components, with a Transform always first.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        bool _active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true, typeof(Transform)) { }

        internal GameObject(string name, bool inScene, Type transformType)
        {
            this.name = name;
            this.inScene = inScene;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.go = this;
            components.Add(t);
            if (inScene) Lifecycle.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any string is accepted as a tag here; Unity rejects a tag that is not defined in the
        /// project with an error.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored; Unity only accepts layers 0 to 31 and reports an error otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => inScene && !destroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = Live;
            _active = value;
            Lifecycle.LiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) transform.BecomeRect();
                return transform;
            }
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(componentType) && !(transform is RectTransform)) transform.BecomeRect();
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (Live) Lifecycle.Wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            foreach (var c in g.components) if (!c.destroyed && c is T t) list.Add(t);
            foreach (var ch in g.transform.children) Collect(ch.gameObject, inactive, list);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value) => Lifecycle.SendMessage(this, methodName, value, true);

        // Active scene objects only; a path "a/b" starts at a root object.
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var g in Lifecycle.scene.ToArray())
            {
                if (!g.Live) continue;
                if (parts.Length == 1 && g.name == name) return g;
                if (parts.Length > 1 && g.transform.parent == null && g.name == parts[0])
                {
                    var t = g.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }
    }
}
