// Stand-in for the Unity engine (not Unity's code): the host side that loads a scene and runs its
// frame loop (Awake, OnEnable, Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end of frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<WWW> pending = new List<WWW>();
        internal static readonly List<Action> posts = new List<Action>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool loading;
        internal static bool makingPrefab;
        internal static bool quit;
        internal static int frameCount;

        // The phone's storage: persistentDataPath, dataPath and the sdcard live below it.
        public static string device = Path.GetFullPath("device");

        // Runs the code that builds a scene, then Awake and OnEnable for everything it made.
        public static void Load(Action build)
        {
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject g in scene.ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    if (!c.woken && g.activeInHierarchy)
                    {
                        Wake(c);
                    }
                }
            }
        }

        public static void Frame()
        {
            frameCount++;
            foreach (WWW w in pending.ToList())
            {
                w.Finish();
            }
            pending.Clear();
            List<Action> due = posts.ToList();
            posts.Clear();
            due.ForEach(a => a());
            Input.BeginFrame();
            foreach (MonoBehaviour m in Behaviours())
            {
                if (Ready(m) && !m.started)
                {
                    m.started = true;
                    Call(m, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, while Unity runs it as many times as
            // its fixed timestep fits into the elapsed time, which may be zero or several times in
            // one frame.
            Each("FixedUpdate");
            Each("Update");
            Resume(false);
            Each("LateUpdate");
            // OnGUI is called once per frame in this stub, whereas Unity may call it several times
            // per frame, once for each GUI event such as layout, repaint and input.
            Each("OnGUI");
            Resume(true);
            foreach (KeyValuePair<Object, float> d in doomed.ToList())
            {
                if (d.Value <= Time.time + 1e-4f)
                {
                    doomed.Remove(d);
                    Kill(d.Key);
                }
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !quit; i++)
            {
                Frame();
            }
        }

        // Empties the scene and puts the static settings back to their defaults.
        public static void Reset()
        {
            foreach (GameObject g in scene)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            scene.Clear();
            routines.Clear();
            doomed.Clear();
            pending.Clear();
            posts.Clear();
            frameCount = 0;
            quit = false;
            loading = false;
            Input.Reset();
            Application.platform = RuntimePlatform.Android;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Screen.width = 1080;
            Screen.height = 1920;
            Screen.orientation = ScreenOrientation.Portrait;
            PlayerPrefs.Reset();
            Vuforia.CameraDevice.Reset();
        }

        internal static string Folder(string path)
        {
            return Directory.CreateDirectory(Path.Combine(device, path)).FullName;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform k in root.transform.kids.ToList())
            {
                foreach (GameObject g in Tree(k.gameObject))
                {
                    yield return g;
                }
            }
        }

        internal static IEnumerable<Component> Live(Type type, bool inactive = false)
        {
            return scene.Where(g => inactive || g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Live(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToList();
        }

        static bool Ready(MonoBehaviour m)
        {
            return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour m in Behaviours())
            {
                if (Ready(m) && m.started)
                {
                    Call(m, message);
                }
            }
        }

        // Calls a message such as Update by name, whatever its access; a failing script is logged.
        internal static void Call(MonoBehaviour m, string message)
        {
            MethodInfo method = Method(m.GetType(), message, 0);
            if (method != null)
            {
                Invoke(method, m, null);
            }
        }

        static void Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == parameters);
                }
                methods[key] = found;
            }
            return found;
        }

        internal static void Send(GameObject target, string name, object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour m in target.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = Method(m.GetType(), name, args.Length) ?? Method(m.GetType(), name, 0);
                if (method != null && !m.destroyed)
                {
                    received = true;
                    Invoke(method, m, method.GetParameters().Length == 0 ? null : args);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if (!c.woken)
            {
                c.woken = true;
                if (!ReferenceEquals(m, null))
                {
                    Call(m, "Awake");
                }
                else if (c is ParticleSystem)
                {
                    ((ParticleSystem)c).Play(false);
                }
            }
            if (!ReferenceEquals(m, null) && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy)
            {
                Call(m, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if (!ReferenceEquals(m, null) && m.woken)
            {
                StopCoroutines(m, null);
                if (m.enabled)
                {
                    Call(m, "OnDisable");
                }
            }
        }

        // Applies a change that may switch objects on or off, then sends them the messages of that.
        internal static void Toggle(GameObject root, Action change)
        {
            List<GameObject> tree = Tree(root).ToList();
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            change();
            if (loading || !root.inScene)
            {
                return;
            }
            for (int i = 0; i < tree.Count; i++)
            {
                if (tree[i].activeInHierarchy != before[i])
                {
                    foreach (Component c in tree[i].components.ToList())
                    {
                        if (before[i])
                        {
                            Sleep(c);
                        }
                        else
                        {
                            Wake(c);
                        }
                    }
                }
            }
        }

        // As Unity's serializer does, public strings, lists, arrays and serializable classes left null
        // get an empty value.
        internal static void FillSerialized(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || f.IsInitOnly || typeof(Object).IsAssignableFrom(t))
                {
                    continue;
                }
                if (t == typeof(string))
                {
                    f.SetValue(c, string.Empty);
                }
                else if (t.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)))
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }

        internal static void Doom(Object o, float delay)
        {
            doomed.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
        }

        static void Kill(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            GameObject g = o as GameObject;
            Component c = o as Component;
            if (g != null)
            {
                if (g.activeInHierarchy)
                {
                    Toggle(g, () => g.active = false);
                }
                foreach (GameObject d in Tree(g).ToList())
                {
                    d.components.OfType<MonoBehaviour>().Where(m => m.woken).ToList().ForEach(m => Call(m, "OnDestroy"));
                    d.components.ForEach(k => k.destroyed = true);
                    d.destroyed = true;
                    scene.Remove(d);
                }
                g.transform.Attach(null);
            }
            else if (c != null && !(c is Transform))
            {
                if (c.gameObject.activeInHierarchy)
                {
                    Sleep(c);
                }
                if (c is MonoBehaviour && c.woken)
                {
                    Call((MonoBehaviour)c, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        // Clones a game object with its children and components (fields copied shallowly) into the scene.
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = Copy(source, null);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            foreach (GameObject g in Tree(copy).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    if (g.activeInHierarchy)
                    {
                        Wake(c);
                    }
                }
            }
            if (original is GameObject)
            {
                return copy;
            }
            return copy.components[source.components.IndexOf((Component)original)];
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            copy.tag = source.tag;
            if (source.transform is RectTransform)
            {
                copy.AddComponent<RectTransform>();
            }
            copy.transform.Attach(parent);
            copy.transform.lp = source.transform.lp;
            copy.transform.lr = source.transform.lr;
            copy.transform.ls = source.transform.ls;
            foreach (Component c in source.components.Skip(1).Where(k => !k.destroyed))
            {
                Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    if (t == typeof(MonoBehaviour))
                    {
                        continue;
                    }
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every declared field, private ones included, is copied by reference
                        // here, whereas Unity's Instantiate copies only serialized fields, gives
                        // the clone its own copies of arrays, lists and serializable classes, and
                        // points references into the copied hierarchy at the matching cloned
                        // objects.
                        f.SetValue(k, f.GetValue(c));
                    }
                }
                k.go = copy;
                copy.components.Add(k);
            }
            foreach (Transform child in source.transform.kids)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            routines.Where(c => c.owner == owner && (routine == null || c.routine == routine)).ToList().ForEach(c => c.done = true);
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            WaitForSeconds w = c.wait as WaitForSeconds;
            if (w != null)
            {
                c.until = Time.time + w.seconds;
            }
        }

        // Resumes the coroutines whose wait is over: after Update, or at the end of the frame.
        static void Resume(bool endOfFrame)
        {
            routines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (Coroutine c in routines.ToList())
            {
                if (c.done || (c.wait is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                if (endOfFrame ? c.frame <= frameCount : c.frame < frameCount && Over(c))
                {
                    Advance(c);
                }
            }
        }

        static bool Over(Coroutine c)
        {
            if (c.wait is WaitForSeconds)
            {
                return Time.time + 1e-4f >= c.until;
            }
            if (c.wait is WWW)
            {
                return ((WWW)c.wait).isDone;
            }
            if (c.wait is Coroutine)
            {
                return ((Coroutine)c.wait).done;
            }
            return true;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Fixed at one sixtieth of a second here, unlike Unity, where it is the measured
            // duration of the last frame.
            get { return 1f / 60f; }
        }

        public static float time
        {
            // Derived from the frame count alone, so time advances by exactly one sixtieth of a
            // second per Frame call whatever the real time taken; at frame 120, Time.time is 2.
            get { return Player.frameCount / 60f; }
        }
    }

    public enum ScreenOrientation
    {
        Portrait,
        Landscape
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        /// <summary>
        /// A fixed value in this stub, whereas Unity reports the density of the device's screen.
        /// </summary>
        public static float dpi = 420f;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        WindowsPlayer,
        IPhonePlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath
        {
            get { return Player.Folder("files"); }
        }

        public static string dataPath
        {
            get { return Player.Folder("data"); }
        }

        public static void OpenURL(string url)
        {
            // Only logged in this stub, whereas Unity hands the URL to the platform, which opens
            // it.
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            // Only sets a flag that makes Run stop before its next frame, whereas Unity closes the
            // application.
            Player.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    // Kept in a file under persistentDataPath, so a choice outlives a restart.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string File
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, int> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, int>();
                if (System.IO.File.Exists(File))
                {
                    foreach (string line in System.IO.File.ReadAllLines(File))
                    {
                        string[] pair = line.Split('=');
                        values[pair[0]] = int.Parse(pair[1]);
                    }
                }
            }
            return values;
        }

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            // Each SetInt rewrites the whole file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or a normal quit writes them.
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
        }

        internal static void Reset()
        {
            values = null;
        }
    }

    // Nothing is shipped with the build, so nothing can be loaded.
    public static class Resources
    {
        public static Object Load(string path)
        {
            return null;
        }

        // The components of that type on every object of the scene, active or not; no assets are loaded.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Object.Typed(type, Player.Live(type, true));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
