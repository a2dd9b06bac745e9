// Stand-in for the engine's player loop, scenes and time, and the host's part that the engine
// would play: Host registers scenes and prefabs (built in code, as the engine would load them),
// plays frames, sets keys and the phone's volume, and resets everything between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal class SceneData
    {
        public string name;
        public Material skybox;
        public Color ambientSkyColor;
    }

    public static class Host
    {
        internal class SceneDef
        {
            public string name;
            public Action build;
            public Material skybox;
            public Color ambient;
        }
        internal static List<SceneDef> sceneDefs = new List<SceneDef>();
        internal static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static List<string> Logs = new List<string>();
        public static List<string> Errors = new List<string>();
        public static bool PrintLogs = true;
        public static bool QuitRequested;
        public static float MusicVolume;

        /// <summary>Registers a scene in build order, with the code that builds its objects.</summary>
        public static void RegisterScene(string name, Action build, Material skybox = null, Color ambient = default(Color))
        {
            sceneDefs.RemoveAll(d => d.name == name);
            sceneDefs.Add(new SceneDef { name = name, build = build, skybox = skybox, ambient = ambient });
        }

        /// <summary>Registers what Resources.Load&lt;GameObject&gt;(path) builds.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

        /// <summary>Plays one frame of dt seconds of unscaled time.</summary>
        public static void Frame(float dt = 1f / 60) { Engine.Frame(dt); }

        /// <summary>Plays frames of dt seconds for the given unscaled time.</summary>
        public static void Play(float seconds, float dt = 1f / 60)
        {
            int n = (int)Math.Round(seconds / dt);
            for (int i = 0; i < n; i++) Engine.Frame(dt);
        }

        /// <summary>Plays frames until the condition holds, with a real pause between them for the
        /// web requests; false when it did not hold within maxSeconds of real time.</summary>
        public static bool PlayUntil(Func<bool> condition, float maxSeconds = 10, float dt = 1f / 60)
        {
            DateTime end = DateTime.Now.AddSeconds(maxSeconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Engine.Frame(dt);
                System.Threading.Thread.Sleep(2);
            }
            return true;
        }

        /// <summary>Forgets every object, scene, prefab, setting and log.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go._transform._parent == null) Engine.DestroyNow(go);
            Engine.Clear();
            sceneDefs.Clear();
            prefabs.Clear();
            keys.Clear();
            Logs.Clear();
            Errors.Clear();
            QuitRequested = false;
            MusicVolume = 0;
            Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
            Input.Reset();
            GvrController.Reset();
            AudioListener.pause = false;
            AudioListener.volume = 1;
            QualitySettings.antiAliasing = 0;
            VR.VRSettings.renderScale = 1;
            VR.VRSettings.renderViewportScale = 1;
            Resources.cache.Clear();
            SystemInfo.operatingSystem = null;
        }

        internal static void Log(string message, bool error)
        {
            lock (Logs)
            {
                Logs.Add(message);
                if (error) Errors.Add(message);
            }
            if (PrintLogs) Console.WriteLine(error ? "Error: " + message : message);
        }
    }

    internal static class Engine
    {
        public class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
            public Invocation(MonoBehaviour owner, string method, float time, float rate)
            {
                this.owner = owner;
                this.method = method;
                due = Engine.time + time;
                this.rate = rate;
            }
        }

        public static List<GameObject> objects = new List<GameObject>();
        public static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        public static List<Coroutine> coroutines = new List<Coroutine>();
        public static List<Invocation> invokes = new List<Invocation>();
        static List<KeyValuePair<Object, double>> delayedDestroys = new List<KeyValuePair<Object, double>>();
        static List<Object> destroyQueue = new List<Object>();
        public static List<SceneData> scenes = new List<SceneData>();
        public static SceneData activeScene;
        static SceneData dontDestroy;
        static SceneData building;
        static Host.SceneDef pendingLoad;
        static List<KeyValuePair<Host.SceneDef, AsyncOperation>> pendingAsync = new List<KeyValuePair<Host.SceneDef, AsyncOperation>>();
        static int deferDepth, assetDepth;
        static List<Component> pendingAwake = new List<Component>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        public static double time, realtime;
        public static int frameCount;
        static double fixedAccumulator;

        public static void Clear()
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            delayedDestroys.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            activeScene = dontDestroy = building = null;
            pendingLoad = null;
            pendingAsync.Clear();
            pendingAwake.Clear();
            deferDepth = assetDepth = 0;
            time = 0;
            fixedAccumulator = 0;
            Physics.touching.Clear();
        }

        public static void Register(GameObject go)
        {
            if (assetDepth > 0)
            {
                go.isAsset = true;
                return;
            }
            if (building == null && activeScene == null)
            {
                activeScene = new SceneData { name = "Untitled" };
                scenes.Add(activeScene);
            }
            go.scene = building ?? activeScene;
            objects.Add(go);
        }

        // ---------------------------------------------------------------- components

        public static Component AddComponent(GameObject go, Type type, bool callbacks)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            if (c is Transform)
            {
                // A RectTransform takes the place of the plain Transform.
                Transform old = go._transform, t = (Transform)c;
                t._parent = old._parent;
                if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = t;
                t.children = old.children;
                foreach (Transform child in t.children) child._parent = t;
                t.localPosition = old.localPosition;
                t.localRotation = old.localRotation;
                t.localScale = old.localScale;
                go.components[0] = t;
                go._transform = t;
                return c;
            }
            go.components.Add(c);
            InitSerializedFields(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || go.isAsset) return c;
            behaviours.Add(mb);
            if (deferDepth > 0 || !callbacks) pendingAwake.Add(mb);
            else if (go.activeInHierarchy) AwakeAndEnable(mb);
            return c;
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb._enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static void InitSerializedFields(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && (ft.IsSerializable || typeof(Events.UnityEvent).IsAssignableFrom(ft)) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }

        /// <summary>Runs a change to the tree or to activeSelf, then calls Awake, OnEnable and
        /// OnDisable on the scripts whose object it activated or deactivated.</summary>
        public static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            bool[] was = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
            change();
            if (root.isAsset || deferDepth > 0) return;
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == was[i]) continue;
                foreach (Component c in tree[i].components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed) continue;
                    if (now) AwakeAndEnable(mb);
                    else
                    {
                        StopCoroutines(mb);
                        if (mb.awoken && mb._enabled) Call(mb, "OnDisable");
                    }
                }
            }
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go._transform.children) CollectTree(child._gameObject, tree);
        }

        public static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            Call(mb, mb._enabled ? "OnEnable" : "OnDisable");
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == mb) c.done = true;
        }

        // ---------------------------------------------------------------- calls by name

        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == args || (args == 0 && ps.Length > 0 && ps[0].IsOptional)) { found = m; break; }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the method of that name on the most derived declaration, as the engine does;
        /// an exception is logged as an error.</summary>
        public static object Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Find(mb.GetType(), name, hasArg ? 1 : 0);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                if (i == 0 && hasArg)
                    args[0] = arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType);
                else args[i] = ps[i].DefaultValue;
            }
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator && (name == "Start" || name == "Awake")) StartCoroutine(mb, (IEnumerator)result, name);
                return result;
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        public static void LogException(Exception e)
        {
            Host.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, true);
        }

        // ---------------------------------------------------------------- coroutines

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName, lastFrame = frameCount };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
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
                c.done = true;
                LogException(e);
                return;
            }
            c.waiting = c.routine.Current;
            WaitForSeconds wait = c.waiting as WaitForSeconds;
            if (wait != null) c.resumeAt = time + wait.seconds;
            WaitForSecondsRealtime realWait = c.waiting as WaitForSecondsRealtime;
            if (realWait != null) c.resumeAt = realtime + realWait.seconds;
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waiting;
            if (w is WaitForSeconds) return time >= c.resumeAt;
            if (w is WaitForSecondsRealtime) return realtime >= c.resumeAt;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            // Every other yielded value, null included, is treated alike and resumes in the next
            // frame's coroutine pass after Update. Unity instead resumes WaitForEndOfFrame after
            // the frame is rendered and WaitForFixedUpdate after the next fixed step.
            return true;
        }

        // ---------------------------------------------------------------- the frame

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb._enabled && mb.gameObject.activeInHierarchy; }

        static void CallAll(string name, bool startedOnly = true)
        {
            // A script enabled during the pass waits for the next one, as the engine's update lists do.
            foreach (MonoBehaviour mb in behaviours.FindAll(b => Runs(b) && (b.started || !startedOnly)))
                if (Runs(mb)) Call(mb, name);
        }

        public static void Frame(float dt)
        {
            frameCount++;
            GvrController.BeginFrame();
            Input.BeginFrame();
            foreach (var load in pendingAsync.ToArray())
            {
                pendingAsync.Remove(load);
                Build(load.Key, true);
                load.Value.isDone = true;
            }

            // Unity clamps Time.deltaTime to Time.maximumDeltaTime, which is a third of a second
            // by default. This stub applies no cap, so a frame played with a dt of 1 gives a
            // deltaTime of 1 at a timeScale of 1.
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            realtime += dt;

            foreach (var d in delayedDestroys.ToArray())
            {
                if (time < d.Value) continue;
                delayedDestroys.Remove(d);
                destroyQueue.Add(d.Key);
            }

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }

            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // Unity bounds how much fixed-step catch-up one frame can do through
            // Time.maximumDeltaTime. Here the loop runs as many 0.02 second steps as the
            // accumulated time holds, so a single frame with a dt of 1 runs FixedUpdate and
            // Physics.Step 50 times.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;

            CallAll("Update");

            foreach (Invocation inv in invokes.ToArray())
            {
                if (!Object.Alive(inv.owner))
                {
                    invokes.Remove(inv);
                    continue;
                }
                if (time < inv.due) continue;
                if (inv.rate < 0) invokes.Remove(inv);
                else inv.due += inv.rate;
                Call(inv.owner, inv.method);
            }

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (c.done || c.lastFrame == frameCount || !Ready(c)) continue;
                c.lastFrame = frameCount;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);

            CallAll("LateUpdate");
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o is GameObject) DestroyNow((GameObject)o);
                else if (o is Component) DestroyComponent((Component)o);
                else if (o != null) o.destroyed = true;
            }
            if (pendingLoad != null)
            {
                Host.SceneDef def = pendingLoad;
                pendingLoad = null;
                foreach (GameObject go in objects.ToArray())
                    if (go.scene != dontDestroy && go._transform._parent == null) DestroyNow(go);
                scenes.RemoveAll(s => s != dontDestroy);
                activeScene = null;
                Build(def, false);
            }
        }

        // ---------------------------------------------------------------- destroying

        public static void Destroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            if (t > 0) delayedDestroys.Add(new KeyValuePair<Object, double>(obj, time + t));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        public static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) DestroyComponent(c);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            if (go._transform._parent != null) go._transform._parent.children.Remove(go._transform);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed || c is Transform) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !c.gameObject.isAsset)
            {
                bool active = mb.gameObject.activeInHierarchy;
                StopCoroutines(mb);
                if (mb.awoken && mb._enabled && active) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        // ---------------------------------------------------------------- scenes

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (!Object.Alive(go) || go.isAsset) return;
            while (go._transform._parent != null) go = go._transform._parent._gameObject;
            if (dontDestroy == null)
            {
                dontDestroy = new SceneData { name = "DontDestroyOnLoad" };
                scenes.Add(dontDestroy);
            }
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree) g.scene = dontDestroy;
        }

        public static Host.SceneDef FindScene(string name)
        {
            Host.SceneDef def = Host.sceneDefs.Find(d => d.name == name);
            if (def == null) Host.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings", true);
            return def;
        }

        public static Host.SceneDef FindScene(int index)
        {
            if (index >= 0 && index < Host.sceneDefs.Count) return Host.sceneDefs[index];
            Host.Log("Cannot load scene: Invalid scene index " + index, true);
            return null;
        }

        public static void LoadScene(Host.SceneDef def) { if (def != null) pendingLoad = def; }

        public static AsyncOperation LoadSceneAsync(Host.SceneDef def)
        {
            AsyncOperation op = new AsyncOperation();
            if (def != null) pendingAsync.Add(new KeyValuePair<Host.SceneDef, AsyncOperation>(def, op));
            return op;
        }

        static void Build(Host.SceneDef def, bool additive)
        {
            SceneData scene = new SceneData
            {
                name = def.name,
                skybox = def.skybox,
                ambientSkyColor = def.ambient
            };
            scenes.Add(scene);
            if (!additive || activeScene == null) activeScene = scene;
            SceneData outer = building;
            building = scene;
            Defer(() => def.build());
            building = outer;
        }

        /// <summary>Runs a build with Awake and OnEnable held back until the whole build is done, then
        /// calls them in creation order.</summary>
        static void Defer(Action build)
        {
            deferDepth++;
            try { build(); }
            catch (Exception e) { LogException(e); }
            deferDepth--;
            if (deferDepth > 0) return;
            List<Component> list = pendingAwake;
            pendingAwake = new List<Component>();
            foreach (Component c in list)
            {
                MonoBehaviour mb = (MonoBehaviour)c;
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) AwakeAndEnable(mb);
            }
        }

        public static void Unload(SceneData scene)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.scene == scene && go._transform._parent == null) DestroyNow(go);
            scenes.Remove(scene);
            if (activeScene == scene) activeScene = scenes.Find(s => s != dontDestroy);
        }

        public static void Merge(SceneData source, SceneData destination)
        {
            foreach (GameObject go in objects)
                if (go.scene == source) go.scene = destination;
            scenes.Remove(source);
            if (activeScene == source) activeScene = destination;
        }

        // ---------------------------------------------------------------- prefabs and clones

        public static GameObject BuildAsset(Func<GameObject> build)
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        public static Object Instantiate(Object original)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            List<Component> pairs = new List<Component>();
            GameObject clone = null;
            Defer(() =>
            {
                clone = CloneTree(source, null, map, pairs);
                foreach (Component c in pairs) CopyFields(c, (Component)map[c], map);
            });
            return original is Component ? map[original] : clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            GameObject go = new GameObject(source.name);
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            if (source._transform is RectTransform)
            {
                AddComponent(go, typeof(RectTransform), false);
                ((RectTransform)go._transform).sizeDelta = ((RectTransform)source._transform).sizeDelta;
            }
            map[source._transform] = go._transform;
            if (parent != null)
            {
                go._transform._parent = parent;
                parent.children.Add(go._transform);
            }
            go._transform.localPosition = source._transform.localPosition;
            go._transform.localRotation = source._transform.localRotation;
            go._transform.localScale = source._transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = AddComponent(go, c.GetType(), false);
                if (c is Behaviour) ((Behaviour)copy)._enabled = ((Behaviour)c)._enabled;
                map[c] = copy;
                pairs.Add(c);
            }
            foreach (Transform child in source._transform.children)
                CloneTree(child._gameObject, go._transform, map, pairs);
            return go;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engineType && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    f.SetValue(copy, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null) return map.ContainsKey(o) ? map[o] : o;
            IList list = value as IList;
            if (list == null || !(value is Array || value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))) return value;
            IList copy = value is Array ? (IList)Array.CreateInstance(value.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (value is Array) copy[i] = Remap(list[i], map);
                else copy.Add(Remap(list[i], map));
            }
            return copy;
        }

        class ReferenceComparer : IEqualityComparer<Object>
        {
            public static ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return o.GetHashCode(); }
        }
    }

    public sealed class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        /// <summary>
        /// Unlike Unity, where Time.fixedDeltaTime is a settable property that only defaults to
        /// 0.02 seconds, this stub makes the step a constant. Fixed updates therefore always run 50
        /// times per second of scaled time.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
        public static float time { get { return (float)Engine.time; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public string name { get { return data == null ? null : data.name; } }
        public bool isLoaded { get { return data != null && Engine.scenes.Contains(data); } }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(Engine.FindScene(sceneName)); }
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(Engine.FindScene(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Host.SceneDef def = Engine.FindScene(sceneName);
            if (mode == LoadSceneMode.Single)
            {
                Engine.LoadScene(def);
                // A single-mode load is only queued for the end of the frame, yet the returned
                // operation already reports isDone whenever the scene was found. In Unity the
                // AsyncOperation is not done until the load has finished.
                return new AsyncOperation { isDone = def != null };
            }
            return Engine.LoadSceneAsync(def);
        }
        public static bool UnloadScene(string sceneName)
        {
            Scene scene = GetSceneByName(sceneName);
            if (!scene.isLoaded) return false;
            Engine.Unload(scene.data);
            return true;
        }
        public static Scene GetSceneByName(string name)
        {
            return new Scene { data = Engine.scenes.Find(s => s.name == name) };
        }
        public static Scene GetActiveScene() { return new Scene { data = Engine.activeScene }; }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.activeScene = scene.data;
            return true;
        }
        public static void MergeScenes(Scene sourceScene, Scene destinationScene)
        {
            if (sourceScene.isLoaded && destinationScene.isLoaded) Engine.Merge(sourceScene.data, destinationScene.data);
        }
    }
}
