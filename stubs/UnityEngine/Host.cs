// Stand-in for the Unity engine's player loop, and the host's handle on it. Unity loads scene files and runs
// the frames; here the host (example/, tests/) registers a builder per scene name, loads a scene, steps frames
// of 1/60 s and presses the mouse button or a key for one frame. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every Step advances game time by exactly this amount, unlike Unity, where frame time
        /// follows the real clock; Wait(0.5f) therefore runs Math.Round(0.5 / (1/60)) = 30 frames.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static string pendingScene;
        internal static bool building, mouseDown;
        internal static KeyCode keyDown;
        internal static double time;
        static long frame;

        /// <summary>Script exceptions, logged and survived as Unity does.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static string ActiveScene { get; private set; } = "";
        public static IReadOnlyList<GameObject> SceneObjects { get { return objects; } }
        public static string PersistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");

        sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;
        }

        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

        /// <summary>Loads a scene now, as the build's first scene is loaded at start.</summary>
        public static void Start(string sceneName) { LoadNow(sceneName); }

        /// <summary>Takes an object the builder made out of the scene: it is kept only to be instantiated.</summary>
        public static void Prefab(GameObject prefab)
        {
            prefab.isPrefab = true;
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
        }

        public static void PressMouse() { mouseDown = true; }
        public static void PressKey(KeyCode key) { keyDown = key; }
        public static void Wait(float seconds)
        {
            for (long n = (long)Math.Round(seconds / FrameTime); n > 0; n--) Step();
        }

        /// <summary>Unity writes PlayerPrefs to disk when the application quits.</summary>
        public static void Quit() { PlayerPrefs.Save(); }

        /// <summary>Forgets the running game as a process exit would, so that a test can start it again.</summary>
        public static void Reset()
        {
            sceneBuilders.Clear();
            objects.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            routines.Clear();
            Errors.Clear();
            pendingScene = null;
            ActiveScene = "";
            time = 0;
            frame = 0;
            mouseDown = false;
            keyDown = KeyCode.None;
            DG.Tweening.DOTween.KillAll();
            Physics.Reset();
            PlayerPrefs.Forget();
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
            Social.Reset();
        }

        /// <summary>
        /// FixedUpdate and the physics step run exactly once per frame here, unlike Unity, which
        /// runs them as often as its fixed timestep fits the elapsed time, zero or several times a
        /// frame; no LateUpdate is sent, while Unity sends it after Update.
        /// </summary>
        public static void Step()
        {
            frame++;
            time += FrameTime;
            List<Component> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            foreach (Component c in live)
                if (!c.started && Alive(c)) { c.started = true; Call(c, "Start"); }
            foreach (Component c in live)
                if (c.started && Alive(c)) Call(c, "FixedUpdate");
            Physics.Step(FrameTime);
            foreach (Component c in live)
                if (c.started && Alive(c)) Call(c, "Update");
            RunInvokes();
            RunCoroutines(false);
            DG.Tweening.DOTween.Tick(FrameTime);
            RunCoroutines(true);
            ProcessDestroy();
            mouseDown = false;
            keyDown = KeyCode.None;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
        }

        static bool Alive(Component c)
        {
            return !c.destroyed && !(c is Behaviour b && !b.enabled) && !c.owner.destroyed && c.owner.activeInHierarchy;
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        static void LoadNow(string name)
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent is null).ToList()) DestroyTree(root);
            objects.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            routines.Clear();
            DG.Tweening.DOTween.KillAll();
            Physics.Reset(false);
            if (!sceneBuilders.TryGetValue(name, out Action build)) throw new ArgumentException("No scene registered as " + name);
            ActiveScene = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (!c.awoken) Awake(c);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Activate(GameObject go)
        {
            if (building || go.isPrefab || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
                if (!c.awoken) Awake(c);
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        /// <summary>
        /// Awake is not followed by OnEnable here, unlike Unity, which sends OnEnable right after
        /// Awake to an enabled behaviour.
        /// </summary>
        internal static void Awake(Component c)
        {
            c.awoken = true;
            Call(c, "Awake");
        }

        // Unity's messages: found by name on the script's own class or a base class, private ones too.
        internal static bool Call(Component target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg?.GetType());
            if (m == null) return false;
            try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo one = null, none = null;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && none == null) none = m;
                    if (ps.Length == 1 && argType != null && one == null && ps[0].ParameterType.IsAssignableFrom(argType)) one = m;
                }
            return methods[key] = one ?? none;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e.ToString());
            Debug.LogError(e);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, due = time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => ReferenceEquals(i.target, target) && i.method == method);
        }

        // Invokes go on while the object is inactive, as in Unity; a destroyed object drops them.
        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (time + 1e-6 < inv.due) continue;
                if (inv.repeat > 0) inv.due += inv.repeat;
                else invokes.Remove(inv);
                Call(inv.target, inv.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { routines.Remove(co); return; }
            object yielded = co.routine.Current;
            co.atEndOfFrame = yielded is WaitForEndOfFrame;
            // Only WaitForSeconds and WaitForEndOfFrame are told apart: any other yielded value, a
            // nested coroutine included, resumes on the next frame, unlike Unity, which waits for
            // a nested coroutine to finish.
            co.wakeAt = yielded is WaitForSeconds wait ? time + wait.seconds : 0;
            co.wakeFrame = frame + 1;
        }

        /// <summary>
        /// A coroutine keeps running after its owner is destroyed, since neither this method nor
        /// DestroyTree drops it, unlike Unity, which stops the coroutines of a destroyed behaviour.
        /// </summary>
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToList())
            {
                if (!routines.Contains(co) || co.atEndOfFrame != endOfFrame) continue;
                if (!endOfFrame && (frame < co.wakeFrame || time + 1e-6 < co.wakeAt)) continue;
                Advance(co);
            }
        }

        // Unity stops an object's coroutines when it is deactivated.
        internal static void StopCoroutines(GameObject go)
        {
            routines.RemoveAll(co =>
            {
                for (Transform t = co.owner.transform; t != null; t = t.parent)
                    if (t == go.transform) return true;
                return false;
            });
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is null) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void ProcessDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    if (o is GameObject go) DestroyTree(go);
                    else if (o is Component c && !c.destroyed)
                    {
                        if (c.awoken) Call(c, "OnDestroy");
                        c.destroyed = true;
                        c.owner.components.Remove(c);
                    }
                }
            }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToList())
            {
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            go.transform.parent?.children.Remove(go.transform);
        }

        // Instantiate: a deep copy of the object with its children and components; references inside the copied
        // hierarchy point at the copies. Serialized fields are copied (public or [SerializeField]), as in Unity.
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CloneTree(source, parent, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            Activate(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.selfActive = source.selfActive;
            copy.transform.SetParent(parent, false);
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component d = c is Transform ? copy.transform : copy.Attach(c.GetType());
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    // Private fields without [SerializeField] are still copied for types declared
                    // in the same assembly as Host, unlike Unity, which copies no such field.
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) && t.Assembly != typeof(Host).Assembly) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as a plain class instance or a Dictionary, ends up shared
            // by original and copy, unlike Unity, which deep-copies serializable class fields and
            // leaves fields it does not serialize to the clone's own initializers.
            return value;
        }
    }
}
