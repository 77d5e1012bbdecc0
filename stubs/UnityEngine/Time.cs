// Stand-in for UnityEngine.Time, Screen, Application and Debug: values the host sets through StandIn.Engine;
// time is simulated and advances with StandIn.Engine.Frame.
using StandIn;

namespace UnityEngine
{
    public sealed class Time
    {
        internal static float _time, _dt, _udt, _real;
        internal static int _frame;
        public static float time => _time;
        public static float deltaTime => _dt;
        public static float unscaledDeltaTime => _udt;
        public static float realtimeSinceStartup => _real;
        public static int frameCount => _frame;
        public static float timeScale { get; set; } = 1f;

        internal static void Reset() { _time = _dt = _udt = _real = 0f; _frame = 0; timeScale = 1f; }
    }

    public sealed class Screen
    {
        public static int width => Engine.ScreenWidth;
        public static int height => Engine.ScreenHeight;
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public sealed class Application
    {
        public static RuntimePlatform platform => Engine.Platform;
        public static string persistentDataPath => Engine.PersistentDataPath;
        public static string streamingAssetsPath => Engine.StreamingAssetsPath;
        /// <summary>
        /// The value is stored but never read; in Unity it decides whether the player keeps running
        /// while it lacks focus.
        /// </summary>
        public static bool runInBackground { get; set; }
        public static void Quit() => Engine.QuitRequested = true;
    }

    public class Debug
    {
        public static void Log(object message) => Engine.Log?.Invoke(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Log?.Invoke("Error: " + (message?.ToString() ?? "Null"));
    }
}
