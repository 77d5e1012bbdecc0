// The start: does the engine's part for the game and no more. It sets up the phone (Android, the data folders, the
// screen, the update server on this machine), registers the prefabs, builds the scene whose root carries SceneGame, and
// plays typed commands, one a line, running frames of 1/60 s in step with the wall clock (ARCHERY_FAST=1: at once):
//   wait SECONDS | send OBJECT METHOD [ARG] | touch down|move|up X Y | key back | show | quit
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using StandIn;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Game
    {
        public const float Step = 1f / 60f;
        public static SceneGame Scene;
        static UpdateServer server;

        // The repository: the folder with Archery.slnx above the program, or above the current directory.
        public static string RepoRoot()
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "Archery.slnx"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }

        // The phone's settings, the prefabs and the scene; the first frame is left to the caller.
        public static void Start(string dataPath)
        {
            Engine.Platform = RuntimePlatform.Android;
            Engine.StreamingAssetsPath = Path.Combine(RepoRoot(), "StreamingAssets");
            Engine.PersistentDataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            Engine.ScreenWidth = 1080;
            Engine.ScreenHeight = 1920;
            if (server == null)
            {
                // It offers the shipped data version and database.
                var manifest = File.ReadAllText(Path.Combine(Engine.StreamingAssetsPath, UpdateConfig.VersionFile));
                server = new UpdateServer(int.Parse(Regex.Match(manifest, @"\d+").Value),
                    File.ReadAllBytes(Path.Combine(Engine.StreamingAssetsPath, UpdateConfig.DBFile + ".db")));
            }
            UpdateConfig.ServerHost = server.Host;
            PrefabTable.RegisterAll();
            Scene = BuildScene();
        }

        // The one scene: the root with SceneGame, its three cameras and the UI root with the loading panel. It is put
        // together as a prefab and instantiated, so that every field is set before the first Awake, as a scene loads.
        static SceneGame BuildScene()
        {
            var root = Prefabs.Create("SceneGame", typeof(SceneGame));
            var sg = root.GetComponent<SceneGame>();
            sg.StartCamera = Prefabs.AddChild(root, "StartCamera", typeof(Camera)).transform;
            sg.ShootCamera = Prefabs.AddChild(root, "ShootCamera", typeof(Camera), typeof(FollowTarget)).transform;
            sg.ShootCamera.localPosition = new Vector3(0, PrefabTable.EyeY, PrefabTable.EyeZ);
            sg.ShootCamera.gameObject.SetActive(false);
            sg.SightCamera = Prefabs.AddChild(root, "SightCamera", typeof(Camera), typeof(Aroud)).transform;
            sg.SightCamera.gameObject.SetActive(false);
            sg.UIRoot = Prefabs.AddChild(root, "UIRoot", typeof(RectTransform)).transform;
            var loading = Prefabs.AddChild(sg.UIRoot.gameObject, "loadingPanel", typeof(LoadingPanel));
            loading.GetComponent<LoadingPanel>().NativeUI = Prefabs.AddChild(loading, "NativeUI");
            loading.GetComponent<LoadingPanel>().NormalUI = Prefabs.AddChild(loading, "NormalUI");
            var scene = (GameObject)Object.Instantiate(root);
            scene.name = root.name;
            return scene.GetComponent<SceneGame>();
        }

        // Whether frames keep pace with the wall clock, as on a phone: the missions and the daily sign-in go by
        // DateTime.Now. The console program sets it; otherwise frames run at once.
        public static bool RealTime;

        public static void Wait(float seconds)
        {
            var clock = Stopwatch.StartNew();
            for (int n = 0; n * Step < seconds - Step * 0.001f && !Engine.QuitRequested; n++)
            {
                var ahead = TimeSpan.FromSeconds(n * Step) - clock.Elapsed;
                if (RealTime && ahead > TimeSpan.Zero) Thread.Sleep(ahead);
                Engine.Frame(Step);
            }
        }

        // One command; false when the session ends (quit, or the game called Application.Quit).
        public static bool Command(string line)
        {
            var w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
            float a = 0, b = 0;
            bool xy = w.Length == 4 && Num(w[2], out a) && Num(w[3], out b);
            if (w.Length == 0) return true;
            if (w[0] == "quit") return false;
            if (w[0] == "wait" && w.Length == 2 && Num(w[1], out var s)) Wait(s);
            else if (w[0] == "send" && w.Length >= 3) Send(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
            else if (w[0] == "touch" && xy && w[1] == "down") Engine.TouchDown(a, b);
            else if (w[0] == "touch" && xy && w[1] == "move") Engine.TouchMove(a, b);
            else if (w[0] == "touch" && xy && w[1] == "up") Engine.TouchUp(a, b);
            else if (w[0] == "key" && w.Length == 2 && w[1] == "back") Engine.PressKey(KeyCode.Escape);
            else if (w[0] == "show" && w.Length == 1) Show(Scene.UIRoot, 0);
            else Engine.Log("error: unknown command: " + line.Trim());
            return !Engine.QuitRequested;
        }

        static bool Num(string s, out float v) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);

        // A click: a disabled Selectable takes none; a Toggle with a stored listener for the method changes to ARG
        // (true/false) and its listener calls it; a Button with one is clicked; anything else gets the message with ARG.
        static void Send(string name, string method, string arg)
        {
            var g = GameObject.Find(name);
            if (g == null) { Engine.Log("error: no active object " + name); return; }
            var sel = g.GetComponent<Selectable>();
            if (sel != null && !sel.interactable) { Engine.Log("error: " + name + " is not interactable"); return; }
            bool stored = g.GetComponent<StoredCall>()?.method == method;
            if (stored && sel is Toggle t && bool.TryParse(arg, out var on)) t.isOn = on;
            else if (stored && sel is Button b) b.onClick.Invoke();
            else g.SendMessage(method, Arg(g, method, arg));
        }

        // ARG as the method takes it: the engine converts text to a typed parameter; for an object parameter it is read
        // here as an int, a float, a bool or else text.
        static object Arg(GameObject g, string method, string arg)
        {
            var p = g.GetComponentsInChildren<MonoBehaviour>(true).Where(x => x.gameObject == g)
                .SelectMany(x => x.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                .FirstOrDefault(m => m.Name == method)?.GetParameters().FirstOrDefault();
            if (arg == null || p == null || p.ParameterType != typeof(object)) return arg;
            if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) return i;
            if (Num(arg, out var f)) return f;
            return bool.TryParse(arg, out var b) ? b : arg;
        }

        // Each active object under t, indented by depth, with its components, its Text, a Toggle's state and
        // whether a Selectable is disabled.
        public static void Show(Transform t, int depth)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                var c = t.GetChild(i);
                if (!c.gameObject.activeSelf) continue;
                var parts = c.GetComponentsInChildren<Component>(true).Where(x => x.gameObject == c.gameObject && !(x is Transform));
                var text = c.GetComponent<Text>();
                var sel = c.GetComponent<Selectable>();
                var toggle = c.GetComponent<Toggle>();
                Engine.Log(new string(' ', depth * 2) + c.name
                    + (parts.Any() ? " [" + string.Join(", ", parts.Select(x => x.GetType().Name)) + "]" : "")
                    + (text != null && text.text != "" ? " \"" + text.text + "\"" : "")
                    + (toggle != null ? (toggle.isOn ? " on" : " off") : "")
                    + (sel != null && !sel.interactable ? " disabled" : ""));
                Show(c, depth + 1);
            }
        }

        public static void Stop()
        {
            server?.Dispose();
            server = null;
        }
    }

    public static class Program
    {
        // The save folder: the first argument, else ARCHERY_DATA, else archery-save in the temp folder.
        public static int Main(string[] args)
        {
            string data = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("ARCHERY_DATA");
            if (string.IsNullOrEmpty(data)) data = Path.Combine(Path.GetTempPath(), "archery-save");
            Game.RealTime = Environment.GetEnvironmentVariable("ARCHERY_FAST") != "1";
            Game.Start(data);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                if (!Game.Command(line)) break;
            }
            Game.Stop();
            return 0;
        }
    }
}
