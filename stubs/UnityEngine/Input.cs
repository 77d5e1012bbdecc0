// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: one finger that is both the touch and mouse
// button 0, and key presses, as the host feeds them through StandIn.Engine (applied at the start of a frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    public enum KeyCode { None = 0, Escape = 27, Home = 278 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public sealed class Input
    {
        internal enum Finger { Down, Move, Up }
        internal static readonly Queue<(Finger kind, Vector2 at)> pending = new Queue<(Finger, Vector2)>();
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static bool down, held, up, touching;
        static Vector2 at;
        static TouchPhase phase;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static Vector3 mousePosition => new Vector3(at.x, at.y, 0f);
        public static int touchCount => touching ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new System.ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0, position = at, phase = phase };
        }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        // Start of a frame: one queued finger event (or the held finger staying still), and the keys pressed.
        internal static void BeginFrame()
        {
            down = up = false;
            if (pending.Count > 0)
            {
                var (kind, p) = pending.Dequeue();
                at = p;
                touching = true;
                if (kind == Finger.Down) { down = held = true; phase = TouchPhase.Began; }
                else if (kind == Finger.Move) { held = true; phase = TouchPhase.Moved; }
                else { held = false; up = true; phase = TouchPhase.Ended; }
            }
            else if (held) phase = TouchPhase.Stationary;
            else touching = false;
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }

        internal static void EndFrame() { down = up = false; keysDown.Clear(); if (!held) touching = false; }

        internal static void Reset()
        {
            pending.Clear(); pendingKeys.Clear(); keysDown.Clear();
            down = held = up = touching = false; at = default;
        }
    }
}
