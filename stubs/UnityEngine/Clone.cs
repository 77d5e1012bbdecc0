// Stand-in for Unity's Instantiate: a deep copy of a GameObject hierarchy whose components carry their field
// values, with references into the copied hierarchy pointed at the copy's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Clone
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly HashSet<Type> engineBases = new HashSet<Type> {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = Build(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            root.name = source.name + "(Clone)";
            var rt = root.transform;
            if (parent != null) { rt._parent = parent; parent.children.Add(rt); }
            else { rt.localPosition = source.transform.position; rt.localRotation = source.transform.rotation; }
            if (parent == null || parent.gameObject.inScene)
            {
                Lifecycle.EnterScene(root);
                Lifecycle.LiveChanged(root, false);
            }
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, false, src.transform.GetType()) { tag = src.tag, layer = src.layer, hideFlags = src.hideFlags };
            if (!src.activeSelf) g.SetActive(false);
            map[src] = g;
            Transform st = src.transform, gt = g.transform;
            gt.localPosition = st.localPosition; gt.localRotation = st.localRotation; gt.localScale = st.localScale;
            map[st] = gt;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                if (c is Behaviour b) ((Behaviour)nc)._enabled = b._enabled;
                g.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in st.children)
            {
                var cg = Build(child.gameObject, map);
                cg.transform._parent = gt;
                gt.children.Add(cg.transform);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            // Every instance field is copied, private and [NonSerialized] ones included, while
            // Unity's Instantiate carries over only serialized fields.
            for (var t = src.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (TryCopy(f.GetValue(src), map, depth, out var v)) f.SetValue(dst, v);
        }

        // Values Unity serializes are copied; others (delegates, dictionaries, ...) keep what the copy's constructor gave.
        static bool TryCopy(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            switch (v)
            {
                case null: case string _: case ValueType _: return true;
                case Object o: if (map.TryGetValue(o, out var m)) result = m; return true;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), map, depth, out var e)) arr.SetValue(e, i);
                    result = arr;
                    return true;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v) list.Add(TryCopy(x, map, depth, out var e) ? e : null);
                result = list;
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || v is Delegate || v is IEnumerable || depth > 8) return false;
            result = memberwise.Invoke(v, null);
            CopyFields(v, result, map, depth + 1);
            return true;
        }
    }
}
