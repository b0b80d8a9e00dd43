// Stand-in for Unity's player loop and scene loading. Engine is the small entry point through which a
// host registers its scene builders and drives the frames and the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float at;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> invokes = new List<Timer>();
        static List<Timer> routines = new List<Timer>();
        static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int pending = -1;
        static float fixedTime;

        /// <summary>The scene loaded last.</summary>
        public static int scene { get; private set; } = -1;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit { get; internal set; }
        /// <summary>Every live object, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void AddScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Forgets every object, timer and input state, as a fresh start of the player would.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects)
                o.destroyed = true;
            objects = new List<GameObject>();
            invokes = new List<Timer>();
            routines = new List<Timer>();
            destroys = new List<(Object, float)>();
            Physics.pairs.Clear();
            pending = scene = -1;
            fixedTime = 0;
            quit = false;
            Time.time = 0;
            Input.Release();
            Input.EndFrame();
        }

        internal static void Load(int index) { pending = index; }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            if (pending >= 0)
                LoadNow();
            Time.frame = dt;
            Time.time += dt;
            Time.frameCount++;
            RunStarts();
            // Every due fixed step runs with no cap, so a long frame can run many of them, whereas
            // Unity limits them by Time.maximumDeltaTime. With dt 0.05, fixedTime becomes 0.05,
            // two steps run, and 0.01 carries into the next frame.
            for (fixedTime += dt; fixedTime >= Time.fixedDeltaTime - 1E-5f; fixedTime -= Time.fixedDeltaTime)
            {
                Time.inFixed = true;
                CallAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixed = false;
            }
            CallAll("Update");
            RunTimers();
            CallAll("LateUpdate");
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
        }

        static void LoadNow()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.keep).ToList())
                DestroyNow(o);
            int first = objects.Count;
            scene = pending;
            pending = -1;
            building = true;
            // An index never registered with AddScene throws KeyNotFoundException here, whereas
            // Unity logs an error and loads nothing.
            scenes[scene]();
            building = false;
            foreach (GameObject o in objects.Skip(first).ToList())
                if (o.activeInHierarchy)
                    Wake(o);
        }

        // Awake once, then OnEnable, for an object's behaviours in component order.
        static void Wake(GameObject o)
        {
            foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
                Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
                Enable(b, true);
        }

        // OnEnable or OnDisable, each only when the behaviour's state changes.
        internal static void Enable(Behaviour b, bool on)
        {
            if (b.on == on)
                return;
            b.on = on;
            Call(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void Added(Component c)
        {
            if (!building && c is Behaviour b && c.gameObject.activeInHierarchy)
                Wake(b);
        }

        internal static void ActiveChanged(GameObject o, bool was)
        {
            if (!building && was != o.activeInHierarchy)
                Propagate(o.transform, was);
        }

        static void Propagate(Transform t, bool was)
        {
            GameObject o = t.gameObject;
            if (o.activeInHierarchy)
                Wake(o);
            else if (was)
            {
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
                    Enable(b, false);
                routines.RemoveAll(r => r.owner.gameObject == o);
            }
            foreach (Transform c in t.children.ToList())
                Propagate(c, was && c.gameObject.activeSelf);
        }

        static void RunStarts()
        {
            List<Behaviour> due;
            while ((due = Live().Where(b => b.awoken && !b.started && b.isActiveAndEnabled).ToList()).Count > 0)
                foreach (Behaviour b in due)
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        static IEnumerable<Behaviour> Live() => objects.ToList().SelectMany(o => o.components.OfType<Behaviour>());

        static void CallAll(string method)
        {
            foreach (Behaviour b in Live().ToList())
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    Call(b, method);
        }

        static void RunTimers()
        {
            foreach (Timer t in invokes.Where(t => t.at <= Time.time).ToList())
            {
                invokes.Remove(t);
                if (t.owner && !Call(t.owner, t.method))
                    Debug.Log("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
            }
            foreach (Timer t in routines.Where(t => t.at <= Time.time && t.frame < Time.frameCount).ToList())
                Step(t);
        }

        // Runs a coroutine up to its next yield.
        internal static void Step(Timer t)
        {
            routines.Remove(t);
            bool more;
            try { more = t.routine.MoveNext(); }
            catch (Exception e) { Debug.Log(e); return; }
            if (!more)
                return;
            // Only WaitForSeconds delays by time. Any other yielded value, including null, a
            // nested IEnumerator or WaitForFixedUpdate, resumes one frame later, whereas Unity
            // waits for a nested coroutine to finish.
            t.at = t.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
            t.frame = Time.frameCount;
            routines.Add(t);
        }

        /// <summary>
        /// Calls a method by name on a behaviour, as Unity's messages do; a method that needs other
        /// arguments than those given is not called. Returns whether a method was found.
        /// </summary>
        internal static bool Call(Behaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null || m.GetParameters().Length > args.Length || (m.GetParameters().Length == 0 && args.Length > 1))
                return false;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
            return true;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m))
                return m;
            for (Type t = type; m == null && t != typeof(Behaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj)
                destroys.Add((obj, Time.time + t));
        }

        /// <summary>
        /// No OnDestroy message is sent to anything destroyed here, whereas Unity calls it on each
        /// behaviour after OnDisable.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is Component c && c)
            {
                if (c is Behaviour b)
                    Enable(b, false);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (obj is GameObject o && o)
            {
                o.SetActive(false);
                o.transform.parentT?.children.Remove(o.transform);
                o.transform.parentT = null;
                Forget(o);
            }
        }

        static void Forget(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            foreach (Component c in o.components)
                c.destroyed = true;
            foreach (Transform t in o.transform.children)
                Forget(t.gameObject);
        }

        /// <summary>
        /// Instantiate: copies the hierarchy with its components, points the fields that referred to
        /// objects inside the original at their copies, names the clone "X(Clone)", then wakes it.
        /// </summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            Transform t = copy.transform;
            t.localScale = src.transform.localScale;
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            // With a parent but no position, the clone takes the source's world position and
            // rotation, whereas Unity's Instantiate(original, parent) keeps the source's local
            // ones under the new parent.
            t.position = position ?? src.transform.position;
            t.rotation = rotation ?? src.transform.rotation;
            building = wasBuilding;
            if (!building && copy.activeInHierarchy)
                Propagate(t, false);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject o = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag, layer = src.layer };
            o.SetActive(src.activeSelf);
            Transform s = src.transform, t = o.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            if (s is RectTransform sr)
                ((RectTransform)t).sizeDelta = sr.sizeDelta;
            map[src] = o;
            map[s] = t;
            foreach (Component c in src.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                o.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in s.children)
            {
                Transform ct = CopyTree(child.gameObject, map).transform;
                ct.parentT = t;
                t.children.Add(ct);
            }
            return o;
        }

        // As Unity serializes them: public fields of the game's scripts, and every field of the
        // engine's own components but those marked NonSerialized.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb)
                ((Behaviour)dst).enabled = sb.enabled;
            for (Type type = src.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = type.Assembly == typeof(Engine).Assembly;
                    // Private fields marked SerializeField are skipped, whereas Unity copies them.
                    if (!(f.IsPublic || engine) || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    object value = f.GetValue(src);
                    // Listeners added in code are not copied; the copy gets an event of its own.
                    f.SetValue(dst, value is Events.UnityEventBase ? Activator.CreateInstance(value.GetType()) : Remap(value, map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        copy.SetValue(Remap(a.GetValue(i), map), i);
                    return copy;
                case IList l when value.GetType().IsGenericType:
                    IList list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in l)
                        list.Add(Remap(item, map));
                    return list;
                default:
                    // Other reference values, such as instances of serializable classes, are
                    // shared with the original instead of being copied as Unity would.
                    return value;
            }
        }
    }

    public static class Time
    {
        internal static float frame = 1f / 60f;
        internal static bool inFixed;
        internal static int frameCount;
        /// <summary>
        /// Fixed at 0.02 and read-only, whereas Unity lets it be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        /// <summary>The fixed step inside FixedUpdate and the physics callbacks, the frame's time elsewhere.</summary>
        public static float deltaTime => inFixed ? fixedDeltaTime : frame;
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static bool held, down;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is tracked, so any other button always reads false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        // For the host: the pointer and the keys of the next frame.
        public static void Press(Vector3 position) { mousePosition = position; held = down = true; }
        public static void Move(Vector3 position) { mousePosition = position; }
        public static void Release() { held = false; }
        public static void PressKey(KeyCode key) { keys.Add(key); }
        internal static void EndFrame()
        {
            down = false;
            keys.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static string persistentDataPath { get; set; } = ".";
        /// <summary>
        /// Always Android in this stub, whatever the host.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Only the flag is raised and frames keep running, whereas Unity ends the player.
        /// </summary>
        public static void Quit() { Engine.quit = true; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Carried out at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.Load(sceneBuildIndex); }
    }
}
