// The engine stand-in's own loop (not a Unity API): the object registry, the lifecycle and message
// calls by reflection as Unity makes them, coroutines, Invoke, the frame loop and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
        static int loading;
        internal static int frame;
        internal static string currentScene = "";
        internal static int currentSceneIndex = -1;
        static string pendingScene;
        internal static AsyncOperation pendingOperation;

        internal class Invocation { public MonoBehaviour owner; public string method; public float due; public float rate; }

        public const float FrameStep = 1f / 30f;

        public static void Later(Action action) { later.Add(action); }

        /// The last script exception logged (the tests fail on it).
        public static Exception lastException;
        /// A script exception from a message, coroutine or event handler: logged with its stack, and the player goes on, as in Unity.
        public static void LogException(Exception e) { lastException = e; Debug.LogException(e); }

        // ---- scenes ----
        public static void RegisterScene(string name, int buildIndex, Action builder) { scenes[name] = new KeyValuePair<int, Action>(buildIndex, builder); }
        public static string SceneName(int index) { return index < 0 ? null : scenes.FirstOrDefault(s => s.Value.Key == index).Key; }
        internal static bool HasScene(string name) { return name != null && scenes.ContainsKey(name); }
        /// A scene in the build settings, or one that a loaded asset bundle holds.
        internal static bool CanLoad(string name) { return HasScene(name) && (scenes[name].Key >= 0 || AssetBundle.HoldsScene(name)); }
        internal static void RequestLoad(string name, AsyncOperation op)
        {
            if (!CanLoad(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pendingScene = name;
            pendingOperation = op;
        }

        /// Loads a scene now: the old scene's objects go (not DontDestroyOnLoad ones), the builder runs,
        /// then the new objects wake as Unity wakes a loaded scene.
        public static void LoadScene(string name)
        {
            if (!HasScene(name)) throw new ArgumentException("no scene " + name);
            foreach (var root in Roots().Where(r => !r.keepOnLoad).ToList()) DestroyNow(root);
            currentScene = name;
            currentSceneIndex = scenes[name].Key;
            Time.levelStart = Time.time;
            Build(scenes[name].Value);
        }

        /// Runs a builder with waking held back, then wakes every active object it made.
        public static void Build(Action builder)
        {
            int before = objects.Count;
            loading++;
            try { builder(); }
            finally { loading--; }
            if (loading == 0) foreach (var go in objects.Skip(before).Where(g => g.transform.parent == null).ToList()) Refresh(go);
        }

        /// Marks an object as a prefab template: inactive, not found, its clones come out active.
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            go.activeState = false;
            return go;
        }

        internal static IEnumerable<GameObject> Roots() { return objects.Where(g => g.transform.parent == null).ToList(); }

        public static void Reset()
        {
            foreach (var root in Roots().ToList()) DestroyNow(root);
            objects.Clear(); StandInWww.running.Clear(); AssetBundle.open.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear(); later.Clear();
            pendingScene = null; pendingOperation = null; lastException = null; currentScene = ""; currentSceneIndex = -1; frame = 0;
            Time.Reset();
            Input.Reset();
            FingerGestures.Clear();
        }

        // ---- lifecycle ----
        internal static void OnAdded(Component c)
        {
            var b = c as Behaviour;
            if (b != null && loading == 0 && c.gameObject.activeInHierarchy) RefreshComponent(b);
        }

        internal static void Refresh(GameObject go)
        {
            if (loading > 0) return;
            foreach (var g in go.Hierarchy(true).ToList())
                foreach (var b in g.components.OfType<Behaviour>().ToList()) RefreshComponent(b);
        }

        internal static void RefreshComponent(Behaviour b)
        {
            if (loading > 0 || b.destroyed) return;
            var go = b.gameObject;
            bool goActive = go.activeInHierarchy;
            if (!b.awoken && goActive)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed) return;
                goActive = go.activeInHierarchy;
            }
            bool shouldLive = goActive && b.enabledState;
            if (shouldLive && !b.live) { b.live = true; Call(b, "OnEnable"); }
            else if (!shouldLive && b.live)
            {
                b.live = false;
                Call(b, "OnDisable");
                if (!goActive) StopCoroutines(b as MonoBehaviour, c => true);
            }
        }

        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethod);
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        /// Calls a message method by name on a component, as Unity does; an IEnumerator result runs as a coroutine.
        internal static bool Call(Component c, string name, object arg = null, bool withArg = false)
        {
            var mb = c as MonoBehaviour;
            if (!(c is Behaviour)) return false;
            var m = withArg ? FindMethod(c.GetType(), name, 1) ?? FindMethod(c.GetType(), name, 0) : FindMethod(c.GetType(), name, 0);
            object[] args = null;
            if (m == null && !withArg) { m = FindMethod(c.GetType(), name, 1); if (m != null) args = new object[] { DefaultOf(m.GetParameters()[0].ParameterType) }; }
            if (m == null) return false;
            if (m.GetParameters().Length == 1 && args == null) args = new[] { arg };
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return true; }
            var routine = result as IEnumerator;
            if (routine != null && mb != null) StartCoroutine(mb, routine);
            return true;
        }
        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        internal static bool SendToObject(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.components.ToList())
                if (!c.destroyed && Call(c, name, value, value != null)) any = true;
            return any;
        }

        /// Delivers a message to every live component of the active objects (the player's way to raise physics contacts etc.).
        public static bool Send(GameObject go, string name, object value = null) { return SendToObject(go, name, value); }

        internal static IEnumerable<Component> LiveComponents(Type type)
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object o, float t) { pendingDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (!Object.IsAlive(o)) return;
            var go = o as GameObject;
            if (go != null)
            {
                var all = go.Hierarchy(true).ToList();
                foreach (var g in all)
                    foreach (var b in g.components.OfType<Behaviour>().ToList())
                        if (b.live) { b.live = false; Call(b, "OnDisable"); }
                foreach (var g in all)
                    foreach (var b in g.components.OfType<Behaviour>().ToList())
                        if (b.awoken) Call(b, "OnDestroy");
                if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
                go.transform.parentRef = null;
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
                coroutines.RemoveAll(c => c.owner.destroyed);
                invokes.RemoveAll(i => i.owner.destroyed);
                return;
            }
            var comp = o as Component;
            if (comp != null)
            {
                // Destroying a Transform destroys its whole object here; Unity refuses this and
                // logs an error instead.
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                var b = comp as Behaviour;
                if (b != null && b.live) { b.live = false; Call(b, "OnDisable"); }
                if (b != null && b.awoken) Call(b, "OnDestroy");
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                coroutines.RemoveAll(c => c.owner == comp);
                invokes.RemoveAll(i => i.owner == comp);
                return;
            }
            o.destroyed = true;
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
        {
            var comp = original as Component;
            var go = original as GameObject ?? (comp != null ? comp.gameObject : null);
            if (go == null)
            {
                // This is a shallow copy, so reference fields such as lists stay shared with the
                // original, unlike Unity's Instantiate, which gives the copy its own copies of
                // serialized values.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            loading++;
            try
            {
                clone = CloneTree(go, map);
                clone.name = go.name + "(Clone)";
                if (go.isPrefab) clone.activeState = true;
                clone.transform.localPosition = go.transform.position;
                clone.transform.localRotation = go.transform.rotation;
                clone.transform.localScale = go.transform.lossyScale;
                if (parent != null)
                {
                    if (!placed) { clone.transform.localPosition = go.transform.localPosition; clone.transform.localRotation = go.transform.localRotation; clone.transform.localScale = go.transform.localScale; }
                    clone.transform.parentRef = parent;
                    parent.children.Add(clone.transform);
                }
                if (placed) { clone.transform.position = pos; clone.transform.rotation = rot; }
                foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
            }
            finally { loading--; }
            Refresh(clone);
            return comp != null ? map[comp] : clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.activeState = src.activeState;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectRef = dst;
                dst.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.parentRef = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is GameObject || src is Transform) return;
            var b = src as Behaviour;
            if (b != null) ((Behaviour)dst).enabledState = b.enabledState;
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) || t.Assembly == typeof(StandIn).Assembly) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null field stays null in the clone, unlike Unity's serializer, which gives a field
            // of a [Serializable] class type a fresh instance.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            var o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            var arr = v as Array;
            if (arr != null)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            var list = v as IList;
            if (list != null && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            var type = v.GetType();
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && type.Assembly != typeof(object).Assembly)
            {
                var copy = Activator.CreateInstance(type, true);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
                return copy;
            }
            return v;
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            if (owner == null) return;
            foreach (var c in coroutines.Where(c => c.owner == owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine c)
        {
            c.waitUntil = null; c.endOfFrame = false;
            while (true)
            {
                if (c.done) return;
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { c.done = true; coroutines.Remove(c); LogException(e); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
                    continue;
                }
                var y = top.Current;
                var nested = y as IEnumerator;
                if (nested != null && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.resumeFrame = frame + 1;
                if (y is WaitForSeconds) { float until = Time.time + ((WaitForSeconds)y).seconds; c.waitUntil = () => Time.time >= until; }
                else if (y is WaitForEndOfFrame) c.endOfFrame = true;
                else if (y is Coroutine) { var other = (Coroutine)y; c.waitUntil = () => other.done; }
                else if (y is CustomYieldInstruction) { var w = (CustomYieldInstruction)y; c.waitUntil = () => !w.keepWaiting; }
                else if (y is IStandInWait) { var w = (IStandInWait)y; c.waitUntil = () => w.isDone; }
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || c.endOfFrame != endOfFrame) continue;
                if (!endOfFrame && (c.resumeFrame > frame || (c.waitUntil != null && !c.waitUntil()))) continue;
                Step(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i) || i.due > Time.time) continue;
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                if (i.owner.destroyed) continue;
                Call(i.owner, i.method);
            }
        }

        static void CallAll(string name)
        {
            foreach (var go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var b in go.components.OfType<Behaviour>().ToList())
                    if (b.live && !b.destroyed && b.started) Call(b, name);
            }
        }

        // ---- the frame loop ----
        public static void Frame()
        {
            frame++;
            Time.Advance();
            StandInWww.Tick();
            foreach (var a in later.ToList()) { later.Remove(a); a(); }
            RunStarts();
            // Physics steps before FixedUpdate here, and each runs once per frame with that
            // frame's deltaTime, unlike Unity, which runs FixedUpdate before its physics step and
            // does zero or more fixed steps of Time.fixedDeltaTime per frame.
            Physics.Step(Time.deltaTime);
            CallAll("FixedUpdate");
            CallAll("Update");
            RunInvokes();
            RunCoroutines(false);
            CallAll("LateUpdate");
            RunCoroutines(true);
            foreach (var d in pendingDestroys.Where(d => d.Value <= Time.time).ToList()) { pendingDestroys.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
            if (pendingOperation != null && pendingOperation.Tick()) return;
            if (pendingScene != null)
            {
                var name = pendingScene; var op = pendingOperation;
                pendingScene = null; pendingOperation = null;
                LoadScene(name);
                if (op != null) op.Finish();
            }
        }

        /// Start for every live script (and engine behaviour, e.g. an Animation playing its clip) that has not started:
        /// before the first Update, and before input reaches a newly shown object.
        public static void RunStarts()
        {
            foreach (var go in objects.ToList())
                foreach (var b in go.components.OfType<Behaviour>().ToList())
                    if (b.live && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void Wait(float seconds) { float end = Time.realtimeSinceStartup + seconds; while (Time.realtimeSinceStartup < end - 1e-4f) Frame(); }
    }

    internal interface IStandInWait { bool isDone { get; } }
}
