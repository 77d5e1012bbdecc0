// Stand-in for UnityEngine's physics: Collider, BoxCollider and Rigidbody as plain holders, Physics.Raycast
// against the world boxes of active BoxColliders, and OnTriggerEnter when a body's collider meets a trigger.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        // The world axis-aligned box that holds the collider.
        internal virtual (Vector3 min, Vector3 max) WorldBox() => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// Overlap and raycast tests use this enclosing axis-aligned box of the eight transformed
        /// corners, so a rotated box reaches further than in Unity, which tests the oriented shape.
        /// </summary>
        internal override (Vector3 min, Vector3 max) WorldBox()
        {
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
                var p = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return (min, max);
        }
    }

    // Bodies are not simulated (the game moves its arrows itself); a Rigidbody makes its colliders raise triggers.
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var d = direction.normalized;
            float best = maxDistance;
            bool hit = false;
            // Only BoxColliders can be hit here, while Unity's raycast also hits its other
            // collider types.
            foreach (var c in Triggers.Active().OfType<BoxCollider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var (min, max) = c.WorldBox();
                if (Slab(origin, d, min, max, out float t) && t <= best)
                {
                    best = t;
                    hit = true;
                    hitInfo = new RaycastHit { point = origin + d * t };
                }
            }
            return hit;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float near = 0f, far = float.MaxValue;
            t = 0f;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < mins[i] || os[i] > maxs[i]) return false; continue; }
                float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
                if (a > b) (a, b) = (b, a);
                near = Math.Max(near, a);
                far = Math.Min(far, b);
                if (near > far) return false;
            }
            // A ray that starts inside a box hits it at distance 0 with point equal to origin;
            // Unity does not report colliders that contain the ray's origin.
            t = near;
            return true;
        }
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        /// <summary>
        /// Only Unity's built-in layer names are known, so a project-defined layer name gives -1
        /// here, where Unity would return its index.
        /// </summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(builtIn, layerName);
    }
}

namespace StandIn
{
    internal static class Triggers
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Active() =>
            Lifecycle.scene.Where(g => g.Live).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

        // Once a frame: OnTriggerEnter to both sides when a body's collider begins to overlap a trigger.
        internal static void Step()
        {
            var all = Active();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Two non-trigger colliders are skipped entirely, so no OnCollisionEnter is
                    // ever sent as Unity would.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra != null && ra == rb) continue;
                    var (amin, amax) = a.WorldBox();
                    var (bmin, bmax) = b.WorldBox();
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Enter(a, b, ra);
                    Enter(b, a, rb);
                }
            // Pairs that stop overlapping get no OnTriggerExit, and pairs that stay in contact get
            // no OnTriggerStay, unlike Unity, which sends both.
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Enter(Collider self, Collider other, Rigidbody body)
        {
            if (self.destroyed || !self.gameObject.Live || other.destroyed) return;
            Lifecycle.SendMessage(self.gameObject, "OnTriggerEnter", other, false);
            if (body != null && body.gameObject != self.gameObject) Lifecycle.SendMessage(body.gameObject, "OnTriggerEnter", other, false);
        }

        internal static void Reset() => touching.Clear();
    }
}
