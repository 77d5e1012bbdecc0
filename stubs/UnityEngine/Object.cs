// Stand-in for UnityEngine.Object: the base of every engine object, with Unity's "destroyed equals null" rule,
// deferred Destroy and Instantiate (a deep clone of a GameObject hierarchy, see Clone.cs).
using System;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public string name
        {
            get { var c = this as Component; return c != null && c.go != null ? c.go.name : _name; }
            set { var c = this as Component; if (c != null && c.go != null) c.go.name = value; else _name = value; }
        }

        public HideFlags hideFlags { get; set; }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Takes effect at the end of the current frame (OnDisable and OnDestroy are sent then).
        public static void Destroy(Object obj) => Lifecycle.DestroyLater(obj);

        // There is one scene and it is never reloaded: every object already lives until it is destroyed.
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) => Clone.Instantiate(original, null);
        public static Object Instantiate(Object original, Transform parent) => Clone.Instantiate(original, parent);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Instantiate(original, parent);

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52 }
}
