// Stand-in for the Unity engine's player loop and services: frames in simulated time, coroutines,
// scene loading (SceneManager), Application, Input, PlayerPrefs, Debug and the inspector
// attributes. Host holds the few calls with which the example program and the tests play the
// engine's part: register scene builders, run time, press and release the mouse, press a key,
// click a UI button, start over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        const float FrameTime = 0.02f;

        internal static readonly List<Component> components = new List<Component>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double wakeAt)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
        static bool building;
        internal static string activeScene = "", pendingScene;
        internal static double time;

        /// <summary>Forgets every object, scene, tween, input and saved value; data is kept under dataPath.</summary>
        public static void Reset(string dataPath)
        {
            components.Clear();
            scenes.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.active.Clear();
            Resources.loaded.Clear();
            activeScene = "";
            pendingScene = null;
            time = 0;
            Input.Clear();
            Application.quitRequested = false;
            Application.persistentDataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            PlayerPrefs.values = null;
            DarkTonic.MasterAudio.MasterAudio.muted = false;
            VoxelBusters.NativePlugins.RateMyApp.Reset();
        }

        /// <summary>The builder creates the scene's objects; it runs when the scene is loaded.</summary>
        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

        internal static bool HasScene(string name) => scenes.ContainsKey(name);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        public static void Press(Vector3 screenPoint) => Input.Give(screenPoint, true);
        public static void Release(Vector3 screenPoint) => Input.Give(screenPoint, false);
        public static void Key(KeyCode key) => Input.pendingKeys.Add(key);

        /// <summary>A click on a UI button: the handler runs when the button is interactable and active.</summary>
        public static void Click(UI.Button button, Action handler)
        {
            if (button.interactable && button.enabled && button.gameObject.activeInHierarchy) handler();
        }

        static IEnumerable<Behaviour> Live() =>
            components.OfType<Behaviour>().Where(b => b.enabled && b.awoken && b.gameObject.activeInHierarchy).ToList();

        static void Frame()
        {
            time += FrameTime;
            Input.BeginFrame();
            foreach (Behaviour b in Live().Where(b => !b.started)) { b.started = true; b.Send("Start"); }
            foreach (Behaviour b in Live()) if (!b.destroyed) b.Send("FixedUpdate");
            foreach (Behaviour b in Live()) if (!b.destroyed) b.Send("Update");
            foreach (var c in coroutines.ToList())
                if (coroutines.Contains(c) && time >= c.wakeAt - 1e-6) { coroutines.Remove(c); Step(c.owner, c.routine); }
            coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
            DG.Tweening.DOTween.Step(FrameTime);
            Input.EndFrame();
            if (pendingScene != null) LoadNow();
        }

        /// <summary>Runs the coroutine to its next yield and keeps it until then, if it has one.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            double wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            coroutines.Add((owner, routine, time + wait));
        }

        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (Transform root in components.OfType<Transform>().Where(t => t.parent == null && !t.gameObject.keptOnLoad).ToList())
                root.gameObject.DestroyTree();
            activeScene = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            AwakeAll();
        }

        /// <summary>Awake for every component on an active object that has not had it, in creation order.</summary>
        internal static void AwakeAll()
        {
            if (building) return;
            foreach (Component c in components.ToList())
                if (!c.awoken && c.gameObject.activeInHierarchy) { c.awoken = true; c.Send("Awake"); }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string persistentDataPath { get; internal set; }

        /// <summary>True once the game has asked to quit; the host ends then.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit() => quitRequested = true;
        public static bool CanStreamedLevelBeLoaded(string name) => Host.HasScene(name);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool multiTouchEnabled;
        public static Vector3 mousePosition { get; private set; }
        internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        static readonly List<KeyCode> keys = new List<KeyCode>();
        static readonly List<(Vector3 point, bool down)> pending = new List<(Vector3, bool)>();
        static bool down, up;

        internal static void Give(Vector3 point, bool press) => pending.Add((point, press));

        internal static void Clear()
        {
            pendingKeys.Clear();
            pending.Clear();
            EndFrame();
        }

        internal static void BeginFrame()
        {
            keys.AddRange(pendingKeys);
            pendingKeys.Clear();
            if (pending.Count == 0) return;
            (mousePosition, down) = pending[0];
            up = !down;
            pending.RemoveAt(0);
        }

        internal static void EndFrame()
        {
            keys.Clear();
            down = up = false;
        }

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    /// <summary>Saved integers, kept in a file under persistentDataPath and written on each change.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class MultilineAttribute : Attribute
    {
        public MultilineAttribute(int lines) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Single mode: the load happens at the end of the current frame.</summary>
        public static void LoadScene(string name) => Host.pendingScene = name;
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
