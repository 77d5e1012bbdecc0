// Stand-in for UnityEngine.Resources, AsyncOperation and ResourceRequest: serves the prefabs the host registers
// (StandIn.Prefabs.Register) and, for any other path (missing art), a blank placeholder named after it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using StandIn;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class Resources
    {
        internal static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path) => Load<GameObject>(path);

        public static T Load<T>(string path) where T : Object
        {
            if (Prefabs.registered.TryGetValue(path, out var prefab))
            {
                if (prefab is T t) return t;
                if (typeof(Component).IsAssignableFrom(typeof(T))) return prefab.GetComponent<T>();
            }
            var key = typeof(T).FullName + ":" + path;
            if (placeholders.TryGetValue(key, out var o)) return (T)o;
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(T).IsAssignableFrom(typeof(GameObject))) o = new GameObject(name, false, typeof(Transform));
            else if (typeof(Component).IsAssignableFrom(typeof(T))) o = new GameObject(name, false, typeof(Transform)).AddComponent(typeof(T));
            else o = BlankAsset(typeof(T), name);
            return (T)(placeholders[key] = o);
        }

        // A blank asset (AudioClip, Sprite, Material, ...): built without arguments, or left at its field defaults.
        internal static Object BlankAsset(Type type, string name)
        {
            var o = (Object)(type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type));
            o.name = name;
            return o;
        }

        // The load is in memory and done at once.
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path), isDone = true, progress = 1f };
    }
}
