// Stand-in for the Unity engine: the player loop (messages, Invoke, coroutines, scenes, Instantiate/Destroy)
// and the small driver API the host uses to build scenes, run frames and read the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool deferring;
        static string pendingScene;
        static AsyncOperation pendingAsync;
        internal static List<string> labels = new List<string>();
        internal static List<AudioSource> audioSources = new List<AudioSource>();

        /// <summary>Where every printed line goes (Debug.Log, toasts, URLs, scene loads, stand-in reports).</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>Exceptions thrown by game code, logged and passed over as the Unity player does.</summary>
        public static List<Exception> Errors = new List<Exception>();

        public static string ActiveScene { get; private set; } = "";

        public static void Print(string line)
        {
            Output(line);
        }

        public static void RegisterScene(string sceneName, Action builder)
        {
            builders[sceneName] = builder;
        }

        /// <summary>Destroys every object and clears the clock, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            audioSources.Clear();
            labels.Clear();
            Errors.Clear();
            pendingScene = null;
            pendingAsync = null;
            ActiveScene = "";
            Time.Reset();
            Random.Reset();
            AudioListener.pause = false;
        }

        /// <summary>Loads a scene at once: every object not kept by DontDestroyOnLoad goes, the scene's builder runs, its objects wake.</summary>
        public static void LoadScene(string sceneName)
        {
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.persistent).ToList())
            {
                DestroyNow(go);
            }
            ActiveScene = sceneName;
            Print("scene: " + sceneName);
            int first = objects.Count;
            bool wasDeferring = deferring;
            deferring = true;
            try
            {
                if (builders.TryGetValue(sceneName, out Action builder))
                {
                    builder();
                }
            }
            finally
            {
                deferring = wasDeferring;
            }
            foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
            {
                Activate(go);
            }
        }

        internal static void RequestScene(string sceneName)
        {
            pendingScene = sceneName;
        }

        internal static AsyncOperation RequestSceneAsync(string sceneName)
        {
            // Only one asynchronous load is kept. A second call replaces the first, whose
            // operation then never reaches isDone, so a coroutine that yielded it never resumes;
            // Unity queues such loads and completes each one.
            pendingAsync = new AsyncOperation { sceneName = sceneName };
            return pendingAsync;
        }

        /// <summary>Runs one frame of the given length: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, then destroys and scene loads.</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            List<Behaviour> all = AllComponents().OfType<Behaviour>().ToList();
            foreach (Behaviour b in all.Where(b => b.awoken && !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                Send(b, "Start");
            }
            List<Behaviour> running = all.Where(b => b.started).ToList();
            if (Time.deltaTime > 0)
            {
                // FixedUpdate runs exactly once per frame here whenever scaled time moves, unlike
                // Unity, which calls it on a fixed timestep and so may call it several times, or
                // not at all, in one frame.
                Broadcast(running, "FixedUpdate");
            }
            Broadcast(running, "Update");
            foreach (PendingInvoke i in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(i);
                if (i.target)
                {
                    Send(i.target, i.method);
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.Ready())
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            Broadcast(running, "LateUpdate");
            if (pendingAsync != null)
            {
                pendingAsync.elapsed += dt;
                pendingAsync.progress = Mathf.Min(0.9f, pendingAsync.elapsed / AsyncOperation.LoadTime * 0.9f);
            }
            labels.Clear();
            // OnGUI is sent once per frame here, after the previous frame's labels are cleared;
            // Unity sends it several times per frame, for layout and repaint at least.
            Broadcast(running, "OnGUI");
            foreach (var entry in destroyQueue.Where(e => e.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }
            if (pendingAsync != null && pendingAsync.elapsed >= AsyncOperation.LoadTime)
            {
                AsyncOperation op = pendingAsync;
                pendingAsync = null;
                LoadScene(op.sceneName);
                op.progress = 1f;
                op.isDone = true;
            }
            if (pendingScene != null)
            {
                LoadScene(pendingScene);
            }
        }

        /// <summary>Runs frames of length dt until the given game time has passed.</summary>
        public static void Run(float seconds, float dt)
        {
            for (float t = 0; t < seconds - dt / 2; t += dt)
            {
                Frame(dt);
            }
        }

        /// <summary>Sends a message to every live behaviour, as OnApplicationPause and OnApplicationQuit are sent.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (Behaviour b in AllComponents().OfType<Behaviour>().Where(b => b.awoken).ToList())
            {
                Send(b, message, args);
            }
        }

        /// <summary>The active, interactable-or-not Button whose GameObject has this name.</summary>
        public static UI.Button FindButton(string objectName)
        {
            return AllComponents().OfType<UI.Button>().FirstOrDefault(b => b.name == objectName && b.isActiveAndEnabled);
        }

        /// <summary>The screen as the `show` command prints it.</summary>
        public static List<string> Screen()
        {
            List<string> lines = new List<string> { "scene: " + ActiveScene };
            foreach (UI.Text t in AllComponents().OfType<UI.Text>().Where(t => t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text)))
            {
                lines.Add("text " + t.name + ": " + t.text);
            }
            foreach (UI.Button b in AllComponents().OfType<UI.Button>().Where(b => b.isActiveAndEnabled))
            {
                lines.Add("button " + b.name + (b.interactable ? "" : " (disabled)"));
            }
            foreach (UI.Image i in AllComponents().OfType<UI.Image>().Where(i => i.isActiveAndEnabled && i.fillAmount < 1))
            {
                lines.Add("bar " + i.name + ": " + Mathf.FloorToInt(i.fillAmount * 100) + "%");
            }
            lines.AddRange(labels.Select(l => "label: " + l));
            if (!AudioListener.pause)
            {
                lines.AddRange(audioSources.Where(a => a && a.isPlaying && a.gameObject.activeInHierarchy).Select(a => "audio " + a.name + ": " + a.clip.name));
            }
            return lines;
        }

        internal static IEnumerable<Component> AllComponents()
        {
            return objects.ToList().SelectMany(o => o.components.ToList()).Where(c => !c.destroyed);
        }

        static void Broadcast(List<Behaviour> behaviours, string message)
        {
            foreach (Behaviour b in behaviours)
            {
                if (b.isActiveAndEnabled)
                {
                    Send(b, message);
                }
            }
        }

        internal static void Send(Behaviour target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= args.Length);
                }
                methods[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(target, args.Take(method.GetParameters().Length).ToArray());
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.Error.WriteLine("exception in " + type.Name + "." + message + ": " + e.InnerException);
            }
        }

        internal static void Awaken(GameObject go)
        {
            if (deferring)
            {
                return;
            }
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (!go.activeInHierarchy || b.destroyed)
                {
                    return;
                }
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && !b.enableSent && go.activeInHierarchy && !b.destroyed)
                {
                    b.enableSent = true;
                    Send(b, "OnEnable");
                }
            }
        }

        internal static void Activate(GameObject go)
        {
            if (deferring)
            {
                return;
            }
            foreach (Transform t in go.transform.Subtree())
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Awaken(t.gameObject);
                }
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                StopCoroutines(b);
                if (b.enableSent)
                {
                    b.enableSent = false;
                    Send(b, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (deferring || !b.awoken || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled && !b.enableSent)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
            else if (!b.enabled && b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is Component c && !(obj is Transform))
            {
                DestroyComponent(c);
                return;
            }
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.SetParent(null);
            List<Transform> tree = go.transform.Subtree().ToList();
            foreach (Transform t in tree)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Deactivated(t.gameObject);
                }
            }
            foreach (Transform t in tree)
            {
                foreach (Component comp in t.gameObject.components.Skip(1).ToList())
                {
                    DestroyComponent(comp);
                }
                t.destroyed = t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                StopCoroutines(b);
                if (b.enableSent)
                {
                    b.enableSent = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken)
                {
                    Send(b, "OnDestroy");
                }
                invokes.RemoveAll(i => i.target == (object)b);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Step(c);
            if (!c.done)
            {
                coroutines.Add(c);
            }
            return c;
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner))
            {
                c.done = true;
            }
        }

        static void Step(Coroutine c)
        {
            c.waitingFor = null;
            while (!c.done)
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Errors.Add(e);
                    Console.Error.WriteLine("exception in coroutine of " + c.owner.GetType().Name + ": " + e);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingFor = top.Current;
                if (c.waitingFor is WaitForSeconds w)
                {
                    c.resumeAt = Time.time + w.seconds;
                }
                return;
            }
        }

        /// <summary>Copies an object and, for a game object or component, its whole hierarchy, pointing internal references at the copy; the copy then wakes.</summary>
        internal static Object Clone(Object original)
        {
            if (!(original is Component) && !(original is GameObject))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialization.CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasDeferring = deferring;
            deferring = true;
            GameObject root;
            try
            {
                root = CloneTree(source, null, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToList())
                {
                    Serialization.CopyFields(pair.Key, pair.Value, map);
                }
                root.name = source.name + "(Clone)";
            }
            finally
            {
                deferring = wasDeferring;
            }
            Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            return copy;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeAt;
        internal bool done;

        internal bool Ready()
        {
            switch (waitingFor)
            {
                case WaitForSeconds _:
                    return Time.time >= resumeAt;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Every asynchronous load in this stub takes this fixed half second of unscaled frame
        /// time, whatever the scene. Progress rises linearly to 0.9 (0.45 after 0.25 s) and then
        /// jumps to 1 in the frame the scene loads. There is no allowSceneActivation to hold it at
        /// 0.9, unlike Unity, where the load time also depends on the scene.
        /// </summary>
        internal const float LoadTime = 0.5f;
        internal string sceneName;
        internal float elapsed;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // The step is scaled by timeScale with no upper limit, unlike Unity, which caps
            // deltaTime at Time.maximumDeltaTime; one long Frame step here moves game time further
            // than a single Unity frame would.
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Sent through Engine.Output with a prefix instead of to Unity's console and log file;
            // the overload with a context object is not offered here.
            Engine.Print("log: " + message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// A fixed, writable value in this stub; in Unity, identifier is read-only and comes from
        /// the build settings.
        /// </summary>
        public static string identifier = "com.example.dinorampage";

        public static string persistentDataPath
        {
            get
            {
                // Unity picks this folder per platform. Here it comes from an environment
                // variable, or else from a folder named after identifier under the local
                // application data folder, and the folder is created on every read.
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier);
                }
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            // Only prints the address; Unity hands it to the platform to open.
            Engine.Print("url: " + url);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// Only the name is carried in this stub; Unity's Scene also has buildIndex, path and
        /// isLoaded, among other members.
        /// </summary>
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestSceneAsync(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.ActiveScene };
        }
    }
}
