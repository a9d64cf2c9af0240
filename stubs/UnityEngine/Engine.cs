// Stand-in for the Unity engine (written for this project, not Unity's code): the frame loop that the
// host drives, lifecycle messages by reflection, coroutines, Invoke, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: Step runs one frame of simulated time.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Each frame here moves a fixed 1/30 s, and Step copies this into Time.deltaTime. In
        /// Unity, deltaTime is measured from the real time between frames.
        /// </summary>
        public static float StepSeconds = 1f / 30f;
        public static bool QuitRequested { get; internal set; }

        internal class Pending { public MonoBehaviour owner; public string method; public float due; public float repeat = -1; }

        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Object> toDestroy = new List<Object>();
        static int deferred;

        internal static void Register(GameObject go) => objects.Add(go);

        /// <summary>The live objects without a parent, in the order they were made.</summary>
        public static List<GameObject> RootObjects() => objects.Where(g => !g.destroyed && g.transform.parent == null).ToList();
        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed).ToList();

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var g in Tree(child.gameObject)) yield return g;
        }

        /// <summary>Builds objects without lifecycle messages, then wakes them all, as a scene load does.</summary>
        public static void Build(Action build)
        {
            deferred++;
            int first = objects.Count;
            try { build(); }
            finally { deferred--; }
            if (deferred == 0)
                foreach (var go in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) Refresh(go);
        }

        internal static void Refresh(GameObject go)
        {
            if (deferred > 0) return;
            foreach (var g in Tree(go).ToList())
                foreach (var b in g.components.OfType<Behaviour>().ToList()) UpdateState(b);
        }

        internal static void UpdateState(Behaviour b)
        {
            if (deferred > 0 || b.destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
            bool on = active && b.enabled && !b.destroyed;
            if (on && !b.isOn) { b.isOn = true; Call(b, "OnEnable"); }
            else if (!on && b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
            if (!b.gameObject.activeInHierarchy && b is MonoBehaviour mb) StopRoutines(mb);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(object); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        /// <summary>Sends a message by name, as Unity does; an exception is logged and the frame goes on.</summary>
        internal static object Call(object target, string name)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return null;
            try
            {
                var result = m.Invoke(target, null);
                if (result is IEnumerator e && target is MonoBehaviour mb && name == "Start")
                    return StartRoutine(mb, e);
                return result;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, body = body };
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner) => routines.Where(r => r.owner == (object)owner).ToList().ForEach(r => r.stopped = true);

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.body.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (!more || c.stopped) { c.finished = true; return; }
            var y = c.body.Current;
            c.waitingFor = null;
            c.resumeFrame = Time.frameCount + 1;
            c.resumeTime = 0;
            // Any other yielded value resumes on the next frame here. In Unity, a yielded
            // WaitForEndOfFrame resumes at the end of the same frame instead.
            if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
            else if (y is IEnumerator nested) c.waitingFor = StartRoutine(c.owner, nested);
            else if (y is Coroutine || y is AsyncOperation) c.waitingFor = y;
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount < c.resumeFrame || Time.time + 1e-4f < c.resumeTime) return false;
            if (c.waitingFor is Coroutine other) return other.finished || other.stopped;
            if (c.waitingFor is AsyncOperation op) return op.isDone;
            return true;
        }

        /// <summary>Runs one frame: Start, Update, invokes, coroutines, scene activation, then destroys.</summary>
        public static void Step()
        {
            Time.deltaTime = StepSeconds;
            Time.time += StepSeconds;
            Time.frameCount++;
            Input.BeginFrame();
            foreach (var b in Behaviours().Where(b => b.isOn && !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            // Only Start and Update are sent in the frame loop here. Unity also sends FixedUpdate
            // and LateUpdate every frame, so behaviours never get those messages in this stub.
            foreach (var b in Behaviours().Where(b => b.isOn && b.started).ToList())
                if (b.isOn) Call(b, "Update");
            foreach (var p in invokes.ToList())
            {
                if (p.due > Time.time + 1e-4f || !invokes.Contains(p)) continue;
                if (p.repeat >= 0) p.due += p.repeat; else invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method); else invokes.Remove(p);
            }
            foreach (var c in routines.ToList())
                if (!c.finished && !c.stopped && c.owner && Ready(c)) Advance(c);
            routines.RemoveAll(c => c.finished || c.stopped || !c.owner);
            SceneManagement.SceneManager.Activate();
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of simulated time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, (int)Math.Round(seconds / StepSeconds));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        static IEnumerable<Behaviour> Behaviours() => LiveObjects().SelectMany(g => g.components.OfType<Behaviour>());

        internal static void DestroyLater(Object o) { if (o) toDestroy.Add(o); }

        /// <summary>
        /// Destroying a Transform here destroys its whole game object. Unity refuses to destroy a
        /// Transform component and logs an error instead.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (var g in Tree(go).Reverse().ToList())
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                }
                go.transform.parent?.children.Remove(go.transform);
                foreach (var g in Tree(go).ToList()) objects.Remove(g);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
                if (b is MonoBehaviour mb) { StopRoutines(mb); invokes.RemoveAll(p => p.owner == (object)mb); }
            }
            c.destroyed = true;
        }

        /// <summary>
        /// A child object here marks its root as kept. Unity's DontDestroyOnLoad only works on root
        /// objects or components on them, and for a child it only logs a warning.
        /// </summary>
        internal static void KeepOnLoad(Object o)
        {
            var t = (o as Component)?.transform ?? (o as GameObject)?.transform;
            while (t != null && t.parent != null) t = t.parent;
            if (t != null) t.gameObject.keepOnLoad = true;
        }

        /// <summary>Destroys every root that was not kept by DontDestroyOnLoad.</summary>
        internal static void Unload()
        {
            foreach (var g in LiveObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
        }

        /// <summary>Forgets every object and clock, for a fresh start of the app in the same process.</summary>
        public static void Reset()
        {
            foreach (var g in LiveObjects().Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); routines.Clear(); invokes.Clear(); toDestroy.Clear();
            Time.time = 0; Time.frameCount = 0; QuitRequested = false;
            Input.Clear();
            SceneManagement.SceneManager.Clear();
        }
    }

    /// <summary>Instantiate: clones a hierarchy, re-pointing references inside it at the clones.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            var root = (original as Component)?.gameObject ?? (GameObject)original;
            var map = new Dictionary<object, object>();
            GameObject clone = null;
            Engine.Build(() =>
            {
                clone = CloneTree(root, map);
                clone.name = root.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component).ToList())
                    CopyFields(pair.Key, pair.Value, map);
                if (parent != null) clone.transform.SetParent(parent, false);
            });
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            dst.layer = src.layer;
            if (!src.activeSelf) dst.SetActive(false);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.CopyFrom(src.transform);
            foreach (var c in src.components.Where(c => !(c is Transform)))
                map[c] = dst.Attach(c.GetType());
            foreach (var child in src.transform.children)
                ((GameObject)CloneTree(child.gameObject, map)).transform.SetParent(dst.transform, false);
            return dst;
        }

        /// <summary>
        /// Private fields of types declared in this same assembly are copied even without
        /// SerializeField. Unity's Instantiate copies only public or [SerializeField] fields, so
        /// other private fields keep the values the new instance starts with.
        /// </summary>
        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized &&
            (f.DeclaringType.Assembly == typeof(Cloner).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        internal static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Events.UnityEventBase e) return e.CloneFor(map);
            if (v is Array a)
            {
                var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                return arr;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (v.GetType().IsValueType || v.GetType().IsSerializable)
            {
                var copy = FormatterServices.GetUninitializedObject(v.GetType());
                CopyFields(v, copy, map);
                return copy;
            }
            return null;
        }
    }
}
