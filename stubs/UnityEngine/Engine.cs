// Stand-in for the Unity player itself: the host-facing API that sets the platform, drives frames and input,
// and builds prefabs (objects kept out of the scene) for Resources to serve.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        public static RuntimePlatform Platform;
        public static string PersistentDataPath;
        public static string StreamingAssetsPath;
        public static int ScreenWidth = 1080, ScreenHeight = 1920;
        public static bool QuitRequested;
        public static Action<string> Log = Console.WriteLine;

        // One frame: pending Starts, Update, coroutines, tweens, LateUpdate, triggers, then the deferred Destroys.
        public static void Frame(float dt)
        {
            Time._frame++;
            Time._udt = dt;
            Time._dt = dt * Time.timeScale;
            Time._time += Time._dt;
            Time._real += dt;
            Input.BeginFrame();
            Lifecycle.Starts();
            Lifecycle.Send("Update");
            Coroutines.Tick();
            DG.Tweening.TweenEngine.Step(Time.deltaTime);
            Lifecycle.Send("LateUpdate");
            // Trigger contacts are checked once per frame, after LateUpdate; Unity raises
            // OnTriggerEnter in its fixed physics step before Update, and this stub never sends
            // FixedUpdate.
            Triggers.Step();
            Lifecycle.FlushDestroys();
            Input.EndFrame();
        }

        public static void Run(float seconds, float step = 1f / 60f)
        {
            for (int n = (int)Math.Ceiling(seconds / step - 1e-3); n > 0; n--) Frame(step);
        }

        public static void Reset()
        {
            Lifecycle.Reset();
            Prefabs.Reset();
            Coroutines.Reset();
            Triggers.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Time.Reset();
            QuitRequested = false;
            DG.Tweening.TweenEngine.Clear();
        }

        public static void TouchDown(float x, float y) => Input.pending.Enqueue((Input.Finger.Down, new Vector2(x, y)));
        public static void TouchMove(float x, float y) => Input.pending.Enqueue((Input.Finger.Move, new Vector2(x, y)));
        public static void TouchUp(float x, float y) => Input.pending.Enqueue((Input.Finger.Up, new Vector2(x, y)));
        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);
    }

    public static class Prefabs
    {
        internal static readonly Dictionary<string, GameObject> registered = new Dictionary<string, GameObject>();

        public static GameObject Create(string name, params Type[] components)
        {
            var g = new GameObject(name, false, typeof(Transform));
            foreach (var t in components) g.AddComponent(t);
            return g;
        }

        public static GameObject AddChild(GameObject parent, string name, params Type[] components)
        {
            var g = Create(name, components);
            g.transform.SetParent(parent.transform, false);
            return g;
        }

        public static void Register(string path, GameObject prefab)
        {
            foreach (var b in prefab.GetComponentsInChildren<MonoBehaviour>(true)) Fill(b, 0);
            registered[path] = prefab;
        }

        // Unassigned serialized references of a game script become blank children named after the field.
        static void Fill(MonoBehaviour script, int depth)
        {
            if (depth > 3 || script.GetType().Assembly == typeof(Engine).Assembly) return;
            for (var t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        if (Object.IsNull((Object)f.GetValue(script))) f.SetValue(script, Blank(script, f.Name, f.FieldType, depth));
                    }
                    else if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()) && f.GetValue(script) is Array a)
                        for (int i = 0; i < a.Length; i++)
                            if (Object.IsNull((Object)a.GetValue(i))) a.SetValue(Blank(script, f.Name + " (" + i + ")", f.FieldType.GetElementType(), depth), i);
                }
        }

        static Object Blank(MonoBehaviour owner, string name, Type type, int depth)
        {
            if (type.IsAbstract) return null;
            if (type == typeof(GameObject)) return AddChild(owner.gameObject, name);
            if (!typeof(Component).IsAssignableFrom(type)) return Resources.BlankAsset(type, name);
            var child = AddChild(owner.gameObject, name, type);
            var c = child.GetComponent(type);
            foreach (var b in child.components.OfType<MonoBehaviour>().ToArray()) Fill(b, depth + 1);
            return c;
        }

        internal static void Reset()
        {
            registered.Clear();
            Resources.placeholders.Clear();
        }
    }
}
