// Stand-in for Unity's player loop internals: the scene's objects, the messages found by name on the game's
// scripts (private ones included, cached per type), activation, enabling and the deferred Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Lifecycle
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(All).Where(x => x.Name == name && x.GetParameters().Length <= 1)
                     .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        // Calls a message; an exception is logged and the frame goes on, as in Unity.
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Find(b.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                var pt = ps[0].ParameterType;
                if (arg is string s && pt != typeof(string) && typeof(IConvertible).IsAssignableFrom(pt))
                    arg = Convert.ChangeType(s, pt, System.Globalization.CultureInfo.InvariantCulture);
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Engine.Log?.Invoke("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException); }
            return true;
        }

        static IEnumerable<MonoBehaviour> Scripts(GameObject g) => g.components.OfType<MonoBehaviour>().ToArray();

        internal static IEnumerable<GameObject> Hierarchy(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var x in Hierarchy(c.gameObject)) yield return x;
        }

        // Awake once, then OnEnable when enabled: for a component added to, or found on, a live object.
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.enableSent && b.gameObject.Live) { b.enableSent = true; Call(b, "OnEnable"); }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (!b.enableSent) return;
            b.enableSent = false;
            Call(b, "OnDisable");
        }

        // After SetActive or SetParent: wake what became live, put to sleep what stopped being live.
        internal static void LiveChanged(GameObject g, bool wasLive)
        {
            bool now = g.Live;
            if (now == wasLive) return;
            foreach (var x in Hierarchy(g))
            {
                if (now) { if (x.Live) foreach (var b in Scripts(x)) Wake(b); }
                else
                {
                    foreach (var b in Scripts(x)) { Sleep(b); Coroutines.StopAll(b); }
                }
            }
        }

        internal static void EnabledChanged(Behaviour be)
        {
            if (!(be is MonoBehaviour b) || !b.gameObject.Live) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        internal static void EnterScene(GameObject g)
        {
            foreach (var x in Hierarchy(g)) if (!x.inScene) { x.inScene = true; scene.Add(x); }
        }

        internal static void DestroyLater(Object o)
        {
            if (!Object.IsNull(o) && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                var o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject g) DestroyObject(g);
                else if (o is Component c && !(c is Transform)) DestroyComponent(c);
                else if (!(o is Component)) o.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                Sleep(b);
                Coroutines.StopAll(b);
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.go.components.Remove(c);
            c.destroyed = true;
        }

        static void DestroyObject(GameObject g)
        {
            var all = Hierarchy(g).ToList();
            if (g.Live) foreach (var x in all) if (x.activeInHierarchy) foreach (var b in Scripts(x)) Sleep(b);
            foreach (var x in all)
                foreach (var b in Scripts(x)) { Coroutines.StopAll(b); if (b.awoken) Call(b, "OnDestroy"); }
            g.transform._parent?.children.Remove(g.transform);
            g.transform._parent = null;
            foreach (var x in all)
            {
                x.destroyed = true;
                foreach (var c in x.components) c.destroyed = true;
                scene.Remove(x);
            }
        }

        // Every live, enabled script, in creation order.
        internal static List<MonoBehaviour> Running() =>
            scene.Where(g => g.Live).SelectMany(Scripts).Where(b => b.enabled && !b.destroyed).ToList();

        internal static void Starts()
        {
            List<MonoBehaviour> pending;
            while ((pending = Running().Where(b => b.awoken && !b.started).ToList()).Count > 0)
                foreach (var b in pending)
                    if (!b.started && !b.destroyed && b.enabled && b.gameObject.Live) { b.started = true; Call(b, "Start"); }
        }

        internal static void Send(string message)
        {
            foreach (var b in Running()) if (b.started && !b.destroyed && b.enabled && b.gameObject.Live) Call(b, message);
        }

        internal static void SendMessage(GameObject g, string method, object value, bool requireReceiver)
        {
            if (!g.activeInHierarchy) return;
            bool any = false;
            foreach (var b in Scripts(g)) if (Call(b, method, value)) any = true;
            if (!any && requireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        internal static void Reset()
        {
            // Objects are only marked destroyed: no OnDisable or OnDestroy is sent, unlike a Unity
            // scene unload, which sends OnDestroy.
            foreach (var g in scene) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            scene.Clear();
            toDestroy.Clear();
        }
    }
}
