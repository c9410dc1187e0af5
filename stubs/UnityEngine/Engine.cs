// Stand-in for the Unity engine's player loop and services: Time, Screen, Input, Debug, Resources
// and PlayerPrefs (kept in a file), with Host, the part the editor and player do around the scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Input
    {
        internal static bool down;
        internal static bool up;

        /// <summary>True during the frame after the host pressed.</summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

        /// <summary>True during the frame after the host lifted.</summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    public static class Debug
    {
        /// <summary>
        /// Log lines go to Host.log, read back through Host.TakeLog, rather than to a console.
        /// </summary>
        public static void Log(object message) { Host.log.Add(Convert.ToString(message)); }
        public static void LogError(object message) { Host.log.Add("Error: " + message); }
        public static void LogException(Exception exception) { Host.log.Add("Exception: " + exception); }
    }

    /// <summary>Prefabs the host gave by name; any other name answers a blank placeholder of that name.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, GameObject> blanks = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Material))
            {
                if (!materials.ContainsKey(path))
                    materials[path] = new Material { name = path };
                return materials[path] as T;
            }
            GameObject go;
            if (prefabs.TryGetValue(path, out go))
                return Pick<T>(go);
            // An unknown path gets a cached blank object with the requested component added,
            // whereas Unity's Resources.Load returns null.
            if (!blanks.TryGetValue(path, out go))
            {
                go = new GameObject(path);
                Host.MarkPrefab(go);
                blanks[path] = go;
            }
            if (Pick<T>(go) == null)
                go.AddComponent(typeof(T));
            return Pick<T>(go);
        }

        static T Pick<T>(GameObject go) where T : Object
        {
            return typeof(T) == typeof(GameObject) ? go as T : go.GetComponent<T>();
        }

        internal static void Reset()
        {
            prefabs.Clear();
            blanks.Clear();
            materials.Clear();
        }
    }

    /// <summary>Saved in the file at FilePath on every change, so a second run sees the first run's saves.</summary>
    public static class PlayerPrefs
    {
        static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> data;

        public static string FilePath
        {
            get { return path; }
            set
            {
                path = value;
                data = null;
            }
        }

        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null)
                {
                    data = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                }
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Data.ContainsKey(key) && int.TryParse(Data[key], out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.ContainsKey(key) ? Data[key] : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        /// <summary>
        /// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// Save or a normal quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Data[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(path, JsonSerializer.Serialize(Data));
        }
    }

    /// <summary>
    /// Not Unity's API: what the editor and the player do around the scripts, for the example host
    /// and the tests. Scenes and prefabs by name, frames, mouse presses, the log.
    /// </summary>
    public static class Host
    {
        public static float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<string> log = new List<string>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static string building;
        static int defer;
        static double fixedClock;
        static bool pressed;
        static bool lifted;

        internal static string CurrentScene
        {
            get { return building ?? (SceneManager.loaded.Count > 0 ? SceneManager.loaded[0] : null); }
        }

        /// <summary>Registers what LoadScene builds under that name.</summary>
        public static void AddScene(string name, Action build) { SceneManager.builders[name] = build; }

        /// <summary>A new prefab under that name for Resources.Load; its parts never run.</summary>
        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            MarkPrefab(go);
            Resources.prefabs[name] = go;
            return go;
        }

        /// <summary>The mouse goes down; GetMouseButtonDown answers true in the next frame.</summary>
        public static void Press() { pressed = true; }

        /// <summary>The mouse goes up; GetMouseButtonUp answers true in the next frame.</summary>
        public static void Lift() { lifted = true; }

        /// <summary>The log lines written since the last call.</summary>
        public static List<string> TakeLog()
        {
            List<string> lines = new List<string>(log);
            log.Clear();
            return lines;
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        /// <summary>Drops every object, scene, prefab, tween, listener and log line; prefs stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in world)
                go.destroyed = true;
            world.Clear();
            colliders.Clear();
            behaviours.Clear();
            bodies.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            log.Clear();
            SceneManager.loaded.Clear();
            SceneManager.builders.Clear();
            Resources.Reset();
            Physics.Reset();
            DG.Tweening.DOTween.KillAll();
            DD.DDEvent.Reset();
            DD.DDIap.sInstance = new DD.DDIap();
            DD.DDAd.sInstance = new DD.DDAd();
            Time.now = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            fixedClock = 0;
            pressed = lifted = false;
        }

        static void Frame()
        {
            Time.frameCount++;
            // Each frame lasts FrameTime times timeScale rather than measured time. With timeScale
            // 0, no time passes, no fixed step runs and tweens stand still.
            float dt = FrameTime * Time.timeScale;
            Time.now += dt;
            Time.deltaTime = dt;
            Input.down = pressed;
            Input.up = lifted;
            pressed = lifted = false;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awoken && !mb.started && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
            fixedClock += dt;
            while (fixedClock >= Time.fixedDeltaTime - 1e-7)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = dt;
            }
            Each("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                else if (!c.done && c.frame < Time.frameCount && Time.now >= c.resumeAt - 1e-7)
                    c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Step(dt);
            Each("LateUpdate");
            foreach (Object o in pendingDestroy.ToArray())
                Kill(o);
            pendingDestroy.Clear();
            world.RemoveAll(go => go.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            behaviours.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(c => c.destroyed);
            Input.down = Input.up = false;
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Runs(mb))
                    Call(mb, message, null);
            }
        }

        static void Kill(Object o)
        {
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.destroyed)
                return;
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            KillTree(go);
        }

        static void KillTree(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                KillTree(child.gameObject);
        }

        internal static IEnumerable<Rigidbody> Bodies()
        {
            foreach (Rigidbody rb in bodies.ToArray())
            {
                if (rb.gameObject.activeInHierarchy)
                    yield return rb;
            }
        }

        internal static void Register(Component c)
        {
            if (c is Collider)
                colliders.Add((Collider)c);
            else if (c is MonoBehaviour)
                behaviours.Add((MonoBehaviour)c);
            else if (c is Rigidbody)
                bodies.Add((Rigidbody)c);
        }

        internal static void MarkPrefab(GameObject go)
        {
            go.prefab = true;
            world.Remove(go);
            foreach (Transform child in go.transform.children)
                MarkPrefab(child.gameObject);
        }

        /// <summary>Awake, once, for each script of an active object and its active children.</summary>
        internal static void Wake(GameObject go)
        {
            if (defer > 0 || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        /// <summary>Builds a scene: its objects wake once all of them are there.</summary>
        internal static void Build(string scene, Action build)
        {
            building = scene;
            defer++;
            try
            {
                build();
            }
            finally
            {
                defer--;
                building = null;
            }
            foreach (GameObject go in world.ToArray())
            {
                if (go.transform.parent == null && go.scene == scene)
                    Wake(go);
            }
        }

        internal static void SendMessage(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                    Call(mb, message, arg);
            }
        }

        /// <summary>Calls a message by name, private ones too; an IEnumerator it returns runs as a coroutine.</summary>
        static void Call(MonoBehaviour mb, string message, object arg)
        {
            Tuple<Type, string> key = Tuple.Create(mb.GetType(), message);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length <= 1)
                            method = m;
                    }
                }
                methods[key] = method;
            }
            if (method == null)
                return;
            try
            {
                object result = method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is System.Collections.IEnumerator)
                    mb.StartCoroutine((System.Collections.IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Instantiate: copies the hierarchy and points references inside it at the copies.</summary>
        internal static T Copy<T>(T original, Transform parent, Tuple<Vector3, Quaternion> place) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            defer++;
            try
            {
                copy = CloneTree(src, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map);
                }
                // When a parent is given, place is ignored and the copy keeps the original's local
                // values. Unity's Instantiate with position, rotation and parent puts the copy at
                // that world position and rotation.
                if (parent != null)
                {
                    copy.transform.SetParent(parent, false);
                }
                else
                {
                    copy.transform.position = place == null ? src.transform.position : place.Item1;
                    copy.transform.rotation = place == null ? src.transform.rotation : place.Item2;
                }
            }
            finally
            {
                defer--;
            }
            Wake(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = src.transform is RectTransform
                ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform)
                ((RectTransform)go.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            foreach (Component c in src.components)
            {
                if (!(c is Transform))
                    map[c] = go.Attach((Component)RuntimeHelpers.GetUninitializedObject(c.GetType()));
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                    continue;
                // Copies every instance field, private and non-serialized ones included, except
                // those declared on MonoBehaviour and Component. Unity's Instantiate copies only
                // serialized fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object copy;
            if (!ReferenceEquals(o, null) && map.TryGetValue(o, out copy))
                return copy;
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array remapped = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                    remapped.SetValue(Remap(array.GetValue(i), map), i);
                return remapped;
            }
            return value;
        }

        internal static void UnloadScene(string scene)
        {
            SceneManager.loaded.Remove(scene);
            foreach (GameObject go in world)
            {
                if (go.transform.parent == null && go.scene == scene)
                    Object.Destroy(go);
            }
        }
    }
}
