// A stand-in for the Unity engine: the object registry, the component life cycle, Instantiate and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> assets = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly List<Component> pendingLife = new List<Component>();
        internal static bool building;
        internal static float frameTime = 0.02f;
        static double fixedAccumulator;

        internal static void Reset()
        {
            foreach (var go in objects.ToArray()) go.destroyed = true;
            objects.Clear(); assets.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); pendingLife.Clear();
            building = false; fixedAccumulator = 0; frameTime = 0.02f;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).ToList();
                m = candidates.FirstOrDefault(x => x.GetParameters().Length == args) ?? candidates.FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m != null) break;
            }
            return methodCache[key] = m;
        }

        // Calls a script's message, as the engine does: a thrown exception is logged and the frame goes on.
        internal static object Call(Component c, string name, params object[] args)
        {
            if (c is not MonoBehaviour mb) return null;
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator)) return StartCoroutine(mb, e);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
        }

        internal static void Send(GameObject go, string name, params object[] args)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, name, args);
        }

        // ---- life cycle ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && go.transform is not RectTransform) MakeRect(go);
                return go.transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in rc.types)
                    if (go.GetComponent(t) == null) AddComponent(go, t);
            Host.RememberStatics(type);
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is IRectComponent && go.transform is not RectTransform) MakeRect(go);
            go.Attach(c);
            if (c is ParticleSystem && go.GetComponent<ParticleSystemRenderer>() == null) AddComponent(go, typeof(ParticleSystemRenderer));
            Refresh(c);
            return c;
        }

        // A UI part turns its object's Transform into a RectTransform in the same place.
        static RectTransform MakeRect(GameObject go)
        {
            var rt = new RectTransform();
            rt.TakePlacement(go.transform);
            go.transform.destroyed = true;
            go.Attach(rt);
            return rt;
        }

        // Brings a component's awake/enabled state in line with its object's and its own flags.
        internal static void Refresh(Component c)
        {
            if (building) { if (!pendingLife.Contains(c)) pendingLife.Add(c); return; }
            if (c.destroyed || c.gameObject == null) return;
            if (!c.awoken && c.gameObject.activeInHierarchy)
            {
                c.awoken = true;
                c.EngineAwake();
                Call(c, "Awake");
                if (c.destroyed) return;
            }
            bool want = c.awoken && c.gameObject.activeInHierarchy && (c is not Behaviour b || b.enabledFlag);
            if (want && !c.live)
            {
                c.live = true;
                c.EngineEnable();
                Call(c, "OnEnable");
            }
            else if (!want && c.live)
            {
                c.live = false;
                Call(c, "OnDisable");
                c.EngineDisable();
            }
        }

        internal static void EnabledChanged(Behaviour b) => Refresh(b);

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            foreach (var t in go.transform.SelfAndDescendants())
            {
                foreach (var c in t.gameObject.components.ToArray())
                {
                    if (!active && c is MonoBehaviour mb) StopCoroutines(mb, null);
                    Refresh(c);
                }
            }
        }

        // Objects built for a scene come alive once the host has set their fields, as a scene file would.
        internal static void Build(Action build)
        {
            bool outer = building;
            building = true;
            try { build(); }
            finally { building = outer; }
            if (outer) return;
            var list = pendingLife.ToList();
            pendingLife.Clear();
            foreach (var c in list) Refresh(c);
        }

        internal static IEnumerable<T> FindAll<T>(bool includeInactive) where T : class
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (go is T g) yield return g;
                foreach (var c in go.components.ToArray())
                    if (c is T t && !c.destroyed) yield return t;
            }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object o, double due) => destroyQueue.Add((o, due));

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                var all = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c.live) { c.live = false; Call(c, "OnDisable"); c.EngineDisable(); }
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c.awoken) Call(c, "OnDestroy");
                go.transform.SetParent(null, true);
                foreach (var g in all)
                {
                    foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb, null); }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                invokes.RemoveAll(i => i.owner.destroyed);
            }
            else if (o is Component c)
            {
                if (c.live) { c.live = false; Call(c, "OnDisable"); c.EngineDisable(); }
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                invokes.RemoveAll(i => i.owner == (object)c);
            }
            else o.destroyed = true;
        }

        static void RunDestroys()
        {
            var due = destroyQueue.Where(d => d.due <= Time.timeD + 1e-6).ToList();
            destroyQueue.RemoveAll(d => due.Contains(d));
            foreach (var d in due) DestroyNow(d.obj);
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldPositionStays = false)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            Build(() =>
            {
                copy = CopyHierarchy(source, parent, map);
                copy.name = source.name + "(Clone)";
                if (worldPositionStays && parent != null)
                {
                    copy.transform.position = source.transform.position;
                    copy.transform.rotation = source.transform.rotation;
                }
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && from is not Transform) CopyFields(from, (Component)pair.Value, map);
            });
            return (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            if (src.transform is RectTransform srt)
            {
                var rt = MakeRect(go);
                rt.sizeDelta = srt.sizeDelta; rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot;
            }
            Transform t = go.transform, st = src.transform;
            if (parent != null) t.SetParent(parent, false);
            t.localPos = st.localPos; t.localRot = st.localRot; t.localScl = st.localScl;
            map[st] = t;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
            }
            foreach (var child in st.children) CopyHierarchy(child.gameObject, t, map);
            foreach (var c in go.components) Refresh(c);
            return go;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        // Copies what a scene file keeps of a component: a script's serialized fields, all of an engine part's own state.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool script = from.GetType().Assembly != typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && script) continue;
                    bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute)) : f.IsDefined(typeof(SerializeField), true);
                    // Backing fields of auto-properties are skipped even when marked [field:
                    // SerializeField], so such values stay at their defaults on a copy; Unity
                    // serializes them and carries them over to the clone.
                    if (script && (!serialized || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) nl.Add(Remap(e, map));
                return nl;
            }
            if (v is Events.UnityEventBase ev) return ev.CopyPersistent();
            // A value of any other type, such as an instance of a plain [Serializable] class, goes
            // to the copy as the same object, so both scripts share it; Unity's Instantiate gives
            // the copy its own deep copy of such a serialized field.
            return v;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            // This stub copies every field that isn't readonly, serialized or not, and arrays or
            // lists stay shared with the original; Unity clones an asset through serialization, so
            // only serialized fields carry over and collections are copied.
            for (Type t = original.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == (object)owner && (which == null || which(co))) { co.done = true; coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); moved = false; co.stack.Clear(); }
                if (co.done) return;
                if (!moved)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
                    continue;
                }
                object y = top.Current;
                co.waitFrame = Time.frameCount;
                co.wait = y;
                if (y is IEnumerator nested && y is not CustomYieldInstruction) { co.stack.Push(nested); co.wait = null; continue; }
                if (y is WaitForSeconds w) co.due = Time.timeD + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.timeD + 1e-6 >= co.due;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine other: return other.done;
                default: return Time.frameCount > co.waitFrame;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (Ready(co)) Advance(co);
            }
        }

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.timeD + 1e-6 < inv.due) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null) { Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called."); continue; }
                Call(inv.owner, inv.method);
            }
        }

        // ---- the frame ----
        static List<MonoBehaviour> Live() =>
            FindAll<MonoBehaviour>(false).Where(m => m.live && !m.destroyed).ToList();

        static void Message(string name, bool onlyIfStarted = true)
        {
            foreach (var mb in Live())
                if (mb.live && !mb.destroyed && (mb.started || !onlyIfStarted)) Call(mb, name);
        }

        static void RunStarts()
        {
            foreach (var mb in Live())
            {
                if (mb.started || !mb.live) continue;
                mb.started = true;
                Call(mb, "Start");
            }
        }

        internal static void Frame()
        {
            // Each frame advances time by frameTime, 0.02 seconds unless the host changes it,
            // rather than by the real time elapsed as in Unity, so a run's timings do not depend
            // on the machine's speed.
            Time.BeginFrame(frameTime);
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            float dt = Time.deltaTime;
            while (Time.timeScale > 0 && fixedAccumulator + 1e-6 >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Message("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                RunStarts();
            }
            Time.deltaTime = dt;
            Physics.MouseEvents();
            RunStarts();
            Message("Update");
            AI.NavMeshAgent.StepAll(Time.deltaTime);
            RunInvokes();
            RunCoroutines();
            Message("LateUpdate");
            GUI.Pass();
            RunDestroys();
            SceneManager.EndOfFrame();
            Input.EndFrame();
        }

        internal static void OnGUIAll()
        {
            foreach (var mb in Live())
                if (mb.live && !mb.destroyed && mb.started && FindMethod(mb.GetType(), "OnGUI", 0) != null) { GUI.BeginCall(); Call(mb, "OnGUI"); }
        }
        internal static void QuitAll() => Message("OnApplicationQuit", false);
    }

    // Marks the engine's UI parts, whose objects hold a RectTransform.
    internal interface IRectComponent { }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double due;
        internal int waitFrame;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public class MonoBehaviour : Behaviour
    {

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.timeD + time });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.timeD + time, rate = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == (object)this);

    }

    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        internal static bool inFixedStep;
        static float scale = 1f;
        /// <summary>
        /// Read inside FixedUpdate, this stub still gives the time of the current frame; Unity
        /// gives Time.fixedTime there.
        /// </summary>
        public static float time => (float)timeD;
        internal static double levelLoadTime;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void Reset()
        {
            timeD = unscaledTimeD = levelLoadTime = 0; scale = 1f; deltaTime = unscaledDeltaTime = 0; frameCount = 0; fixedDeltaTime = 0.02f;
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            timeD += deltaTime;
            unscaledTimeD += dt;
        }
    }
}
