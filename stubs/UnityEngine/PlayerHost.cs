// Stand-in for the Unity engine (UnityEngine): the host side (frame loop, messages, coroutines, invokes, destroys, Instantiate) and the API the player and tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerHost
    {
        static string dataFolder, resourcesFolder;
        static bool resourcesSearched;

        // PlayerPrefs file and Application paths live under it; setting it reloads PlayerPrefs.
        public static string DataFolder
        {
            get => dataFolder ??= Path.Combine(AppContext.BaseDirectory, "data");
            set { dataFolder = value; PlayerPrefs.Load(); }
        }
        // Default: 002_Bowling/Resources in the nearest folder up from the program that holds it.
        public static string ResourcesFolder
        {
            get
            {
                if (resourcesFolder == null && !resourcesSearched)
                {
                    resourcesSearched = true;
                    foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                        for (var d = new DirectoryInfo(start); d != null && resourcesFolder == null; d = d.Parent)
                        {
                            string p = Path.Combine(d.FullName, "002_Bowling", "Resources");
                            if (Directory.Exists(p)) resourcesFolder = p;
                        }
                }
                return resourcesFolder;
            }
            set => resourcesFolder = value;
        }
        public static List<string> Scenes { get; } = new List<string>();
        public static Action<Scene> BuildScene { get; set; }
        public static float FrameTime { get; set; } = 1 / 60f;

        // One frame: time steps on, queued scene loads, Start, FixedUpdate steps, Update, invokes, coroutines, LateUpdate, end-of-frame coroutines, destroys.
        public static void Frame()
        {
            Time.frameCount++;
            Time.ut += FrameTime;
            Time.dt = FrameTime * Time.timeScale; Time.t += Time.dt;
            SceneManager.LoadPending();
            Engine.RunStarts();
            // Catch-up has no cap here, so a long FrameTime runs every fixed step it covers. Unity
            // stops a frame's catch-up at Time.maximumDeltaTime.
            while (Time.ft + Time.fixedDeltaTime <= Time.t + 1e-6)
            {
                Time.ft += Time.fixedDeltaTime;
                Time.inFixed = true;
                Engine.Message("FixedUpdate");
                Engine.Resume(Engine.FixedPhase);
                Time.inFixed = false;
            }
            Engine.RunStarts();
            Engine.Message("Update");
            Engine.RunInvokes();
            Engine.Resume(Engine.UpdatePhase);
            Engine.Message("LateUpdate");
            Engine.Resume(Engine.EndPhase);
            Engine.FlushDestroys();
        }
        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        // OnApplicationQuit to all, PlayerPrefs saved, then every object is destroyed as at the engine's exit.
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            Engine.DestroyAll();
        }

        // Tests: destroys every object, clears engine state, reloads PlayerPrefs from DataFolder.
        public static void Reset()
        {
            Engine.DestroyAll();
            Engine.Clear();
            Time.Clear();
            SceneManager.Clear();
            PlayerPrefs.Load();
        }
    }

    internal static class Engine
    {
        internal const int FixedPhase = 0, UpdatePhase = 1, EndPhase = 2;
        internal class Invocation { public MonoBehaviour target; public string name; public double at; public float repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Clear()
        {
            objects.Clear(); behaviours.Clear(); invokes.Clear(); toStart.Clear(); routines.Clear(); toDestroy.Clear();
        }

        // ---- messages ----
        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        // Calls a message by name; a returned IEnumerator runs as a coroutine; an exception is logged and the caller goes on.
        internal static object Call(Object target, string name, bool required, object arg)
        {
            var m = Find(target.GetType(), name);
            if (m == null)
            {
                if (required) Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " which couldn't be found.");
                return null;
            }
            object r;
            try { r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
            if (r is IEnumerator e2 && target is MonoBehaviour mb && !required) return StartCoroutine(mb, e2);
            return r;
        }

        internal static void Message(string name)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.enabledSent && !b.destroyed && Find(b.GetType(), name) != null) Call(b, name, false, null);
        }

        internal static void Broadcast(string name, object arg)
        {
            foreach (var b in behaviours.ToArray())
                if (b.awoken && !b.destroyed && b.go.activeInHierarchy && Find(b.GetType(), name) != null) Call(b, name, false, arg);
        }

        // Sends Awake / OnEnable / OnDisable as the behaviour's activity requires.
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed || b.go == null) return;
            bool act = b.go.activeInHierarchy;
            if (act && !b.awoken)
            {
                b.awoken = true; toStart.Add(b);
                Call(b, "Awake", false, null);
                act = !b.destroyed && b.go.activeInHierarchy;
            }
            bool on = act && b.enabled && !b.dying;
            if (on && !b.enabledSent) { b.enabledSent = true; Call(b, "OnEnable", false, null); }
            else if (!on && b.enabledSent) { b.enabledSent = false; Call(b, "OnDisable", false, null); }
            if (!act) StopCoroutines(c => c.owner == b);
        }

        internal static void ActiveChanged(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
            foreach (var t in go.transform.children.ToArray()) if (t.go.activeSelf) ActiveChanged(t.go);
        }

        internal static void RunStarts()
        {
            for (int i = 0; i < toStart.Count; i++)
            {
                var b = toStart[i];
                if (b.destroyed) { toStart.RemoveAt(i--); continue; }
                if (!b.enabledSent) continue;
                toStart.RemoveAt(i--);
                b.started = true;
                Call(b, "Start", false, null);
            }
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour target, string name, float time, float repeat)
            => invokes.Add(new Invocation { target = target, name = name, at = Time.t + time, repeat = repeat });

        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.t < i.at) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                Call(i.target, i.name, true, null);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in routines.ToArray()) if (which(c)) { c.done = true; routines.Remove(c); }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); }
                if (c.done) return;
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; routines.Remove(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner && !(y is CustomYieldInstruction)) { c.stack.Push(inner); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                c.until = y is WaitForSeconds w ? Time.t + w.seconds : 0;
                return;
            }
        }

        static bool Ready(Coroutine c, int phase)
        {
            object w = c.wait;
            if (w is WaitForFixedUpdate) return phase == FixedPhase;
            if (w is WaitForEndOfFrame) return phase == EndPhase;
            if (phase != UpdatePhase || Time.frameCount <= c.frame) return false;
            if (w is WaitForSeconds) return Time.t >= c.until;
            if (w is CustomYieldInstruction y) return !y.keepWaiting;
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine co) return co.done;
            return true;
        }

        internal static void Resume(int phase)
        {
            foreach (var c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { StopCoroutines(x => x == c); continue; }
                bool ready;
                try { ready = Ready(c, phase); }
                catch (Exception e) { Debug.LogException(e); StopCoroutines(x => x == c); continue; }
                if (ready) Step(c);
            }
        }

        // ---- destroy ----
        internal static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || obj.dying) return;
            switch (obj)
            {
                case GameObject g:
                    g.dying = true;
                    foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb) { mb.dying = true; Refresh(mb); }
                    foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", false, null);
                    foreach (var ch in g.transform.children.ToArray()) DestroyNow(ch.go);
                    foreach (var c in g.components.ToArray()) Gone(c);
                    g.transform._parent?.children.Remove(g.transform);
                    objects.Remove(g);
                    g.destroyed = true;
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    c.dying = true;
                    if (c is MonoBehaviour m) { Refresh(m); if (m.awoken) Call(m, "OnDestroy", false, null); }
                    Gone(c);
                    c.go.components.Remove(c);
                    break;
                default:
                    obj.dying = true;
                    if (obj is ScriptableObject) { Call(obj, "OnDisable", false, null); Call(obj, "OnDestroy", false, null); }
                    obj.destroyed = true;
                    break;
            }
        }

        static void Gone(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                invokes.RemoveAll(i => i.target == mb);
                StopCoroutines(x => x.owner == mb);
            }
        }

        internal static void DestroyAll()
        {
            foreach (var g in objects.ToArray()) if (g.transform._parent == null) DestroyNow(g);
            toDestroy.Clear();
        }

        // ---- Instantiate: copies the object, its components' serialized fields and its children ----
        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src, map);
            foreach (var kv in map) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            root.name = src.name + "(Clone)";
            Transform st = src.transform, rt = root.transform;
            Vector3 wp = st.position; Quaternion wr = st.rotation;
            if (parent != null) { rt._parent = parent; parent.children.Add(rt); }
            if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
            else if (parent == null || worldPositionStays) { rt.position = wp; rt.rotation = wr; }
            if (root.activeInHierarchy) Activate(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src);
            map[src] = g;
            foreach (var c in src.components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                FillSerialized(n, 0); // what the copy below cannot copy (an event's listeners) starts empty, not null
                g.Attach(n);
                map[c] = n;
            }
            foreach (var ch in src.transform.children)
            {
                var cg = CloneTree(ch.go, map);
                cg.transform._parent = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static void Activate(GameObject g)
        {
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
            foreach (var t in g.transform.children.ToArray()) if (t.go.activeSelf) Activate(t.go);
        }

        // Fields as the engine serializes them: the engine's own fields unless [NonSerialized]; a script's public or [SerializeField] fields.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            Assembly engine = typeof(Object).Assembly;
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly != engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (TryCopy(f.GetValue(src), map, depth, out object v)) f.SetValue(dst, v);
                }
        }

        // As the engine's serializer does for a new script: its serialized strings, arrays, lists and
        // [Serializable] classes (UnityEvents among them) start empty rather than null.
        internal static void FillSerialized(object target, int depth)
        {
            Assembly engine = typeof(Object).Assembly;
            for (var t = target.GetType(); t != null && t.Assembly != engine && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
                    if (f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (depth < 7 && ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly != typeof(object).Assembly && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        v = Activator.CreateInstance(ft);
                        if (ft.Assembly != engine) FillSerialized(v, depth + 1);
                    }
                    if (v != null) f.SetValue(target, v);
                }
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object r)
        {
            r = v;
            // Any value type is copied as it stands here. Unity copies a custom struct only when
            // it is marked [Serializable], and otherwise the clone gets the struct's default.
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) r = m; return true; }
            if (depth > 4) return false;
            Type t = v.GetType();
            if (v is Array a)
            {
                var b = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { if (!TryCopy(a.GetValue(i), map, depth + 1, out var e)) return false; b.SetValue(e, i); }
                r = b; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) { if (!TryCopy(x, map, depth + 1, out var e)) return false; n.Add(e); }
                r = n; return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(Object).Assembly && t.Assembly != typeof(object).Assembly)
            {
                r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, r, map, depth + 1);
                return true;
            }
            return false;
        }
    }
}
