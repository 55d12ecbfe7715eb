// Stand-in for the Unity engine: the frame loop and the host's services (scenes, time, input,
// saved prefs, resources, log). Engine itself is the stand-in's driver: the example and the tests
// call it to run frames, press the screen and keys, and empty everything.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        /// <summary>The build list: scene names in order, each with what creates its objects.</summary>
        public static readonly List<(string name, Action create)> scenes = new List<(string, Action)>();
        /// <summary>Every line a player would see or hear, and every error a script threw.</summary>
        public static readonly List<string> log = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool creating;
        internal static Scene activeScene;
        static double time, realTime;
        static int frame, pendingScene = -1;

        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            scenes.Clear();
            log.Clear();
            time = realTime = frame = 0;
            pendingScene = -1;
            activeScene = default;
            Time.timeScale = 1;
            Input.down = Input.up = Input.held = false;
            Input.key = KeyCode.None;
            Advertisement.ready = true;
        }

        /// <summary>An object built outside the scene: never found, never called, only cloned.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.down = Input.held = true;
        }

        public static void Release(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.up = true;
            Input.held = false;
        }

        public static void PressKey(KeyCode key) => Input.key = key;

        internal static void Error(string message) => log.Add("ERROR " + message);

        internal static void Load(int index, string name)
        {
            if (index < 0 || index >= scenes.Count) Error($"scene {name} is not in the build list");
            else pendingScene = index;
        }

        /// <summary>One frame: scene load, Awake, Start, Update, coroutines, LateUpdate, destroys.</summary>
        public static void Step()
        {
            if (pendingScene >= 0) OpenScene();
            // Awake runs here, at the start of the next frame, for any script not yet awoken;
            // Unity calls Awake as soon as an active object is loaded or created.
            foreach (var script in Scripts()) if (!script.awoken) Awake(script);
            foreach (var script in Scripts())
            {
                if (script.started || !script.enabled) continue;
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in Scripts()) if (script.started && script.enabled) Call(script, "Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.owner == null) coroutine.done = true;
                else if (coroutine.frame < frame && (coroutine.realtime ? realTime : time) + 1e-6 >= coroutine.wakeTime) Advance(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var script in Scripts()) if (script.started && script.enabled) Call(script, "LateUpdate");
            foreach (var obj in destroyQueue.ToList()) DestroyNow(obj);
            destroyQueue.Clear();
            frame++;
            time += step * Time.timeScale;
            realTime += step;
            Input.down = Input.up = false;
            Input.key = KeyCode.None;
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void OpenScene()
        {
            var (name, create) = scenes[pendingScene];
            activeScene = new Scene { name = name, buildIndex = pendingScene };
            pendingScene = -1;
            foreach (var obj in objects.ToList()) if (!Kept(obj)) DestroyNow(obj);
            log.Add("scene " + name);
            creating = true;
            try { create(); }
            finally { creating = false; }
        }

        static bool Kept(GameObject obj) => obj.kept || (obj.transform.parent is Transform p && Kept(p.gameObject));

        static void DestroyNow(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            else if (obj is GameObject go && !go.destroyed)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
            }
            obj.destroyed = true;
        }

        internal static void Awake(MonoBehaviour script)
        {
            script.awoken = true;
            Call(script, "Awake");
        }

        /// <summary>Calls a script's method by name; what it throws is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour script, string name, object[] args = null)
        {
            var key = (script.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(script, args); }
            catch (TargetInvocationException e) { Error($"{key.Item1.Name}.{name}: {e.InnerException.GetType().Name}: {e.InnerException.Message}"); }
        }

        /// <summary>Runs a coroutine to its next yield and notes when it is due again.</summary>
        internal static void Advance(Coroutine coroutine)
        {
            try { coroutine.done = !coroutine.routine.MoveNext(); }
            catch (Exception e) { Error($"coroutine of {coroutine.owner.GetType().Name}: {e.GetType().Name}: {e.Message}"); coroutine.done = true; }
            if (coroutine.done) return;
            object wait = coroutine.routine.Current;
            coroutine.frame = frame;
            coroutine.realtime = wait is WaitForSecondsRealtime;
            // Any yield other than the two timed waits resumes on the next frame, including nested
            // coroutines and end-of-frame waits, which Unity holds back until they finish.
            coroutine.wakeTime = wait switch
            {
                WaitForSeconds w => time + w.seconds,
                WaitForSecondsRealtime r => realTime + r.seconds,
                _ => 0,
            };
            if (!coroutines.Contains(coroutine)) coroutines.Add(coroutine);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Each frame lasts exactly step (0.02 s) of scaled time; Unity's deltaTime is the measured
        /// length of the frame.
        /// </summary>
        public static float deltaTime => Engine.step * timeScale;
    }

    public enum KeyCode { None, Space }

    public static class Input
    {
        internal static bool down, up, held;
        internal static KeyCode key;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is modelled; any other button always reads as not pressed, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;
        /// <summary>
        /// Only one key can be down in a frame, and KeyCode has just None and Space.
        /// </summary>
        public static bool GetKeyDown(KeyCode code) => key == code;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.log.Add(message?.ToString());
    }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("open URL " + url);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble is below 1, so max is never returned; Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>Saved at each set to a file beside the program; a test may point it elsewhere.</summary>
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> data;

        public static string path
        {
            get => file;
            set { file = value; data = null; }
        }

        static Dictionary<string, string> Data => data ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key) => Data.TryGetValue(key, out var v) ? v : "";
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Data[key] = value;
            File.WriteAllLines(file, Data.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>Loads an object named after the path when Resources/&lt;path&gt;.* ships beside the program.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            return Directory.Exists(folder) && Directory.GetFiles(folder, name + ".*").Length > 0 ? new T { name = name } : null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Before the first scene opens, this returns a default Scene whose name is null; in Unity
        /// a scene is always loaded.
        /// </summary>
        public static Scene GetActiveScene() => Engine.activeScene;
        public static void LoadScene(int buildIndex) => Engine.Load(buildIndex, "#" + buildIndex);
        public static void LoadScene(string name) => Engine.Load(Engine.scenes.FindIndex(s => s.name == name), name);
    }
}
