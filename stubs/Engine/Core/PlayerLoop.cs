// Stand-in for the Unity engine: the player loop (messages, coroutines, Invoke, frames, scenes) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Component
    {
        internal bool awoken, started, enabledCalled;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// This value advances only by the dt passed to each Frame. It follows simulated frames
        /// rather than the wall clock, as Unity's does, and this also drives
        /// WaitForSecondsRealtime.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>The stand-in's own API: the host registers scenes, runs frames and resets state here.</summary>
    public static partial class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static int deferDepth;
        static bool endOfFrame;
        static float fixedTime;

        public static string ActiveScene { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> AllObjects { get { return objects.Where(g => !g.destroyed).ToArray(); } }

        static partial void InputFrameEnd();
        static partial void ResetInput();
        static partial void ResetIO();

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }
        public static bool HasScene(string name) { return scenes.ContainsKey(name); }
        public static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }
        internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            return pendingOperation = new AsyncOperation();
        }

        /// <summary>Loads a registered scene now: objects not kept are destroyed, the builder runs, then OnLevelWasLoaded.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.transform.root.gameObject.keptOnLoad).ToArray()) g.DestroyNow();
            ActiveScene = name;
            Time.timeSinceLevelLoad = 0;
            Build(build);
            int index = SceneIndex(name);
            foreach (MonoBehaviour m in Behaviours()) Call(m, "OnLevelWasLoaded", new object[] { index }, true);
        }

        /// <summary>Runs a builder with activation held back, so fields are set before Awake and OnEnable, as when Unity loads.</summary>
        public static void Build(Action build)
        {
            deferDepth++;
            try { build(); } finally { deferDepth--; }
            if (deferDepth == 0)
                foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray()) g.OnHierarchyActivated();
        }

        /// <summary>Builds a prefab asset: it lives outside every scene, is never updated or found, and only Instantiate copies it.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            GameObject prefab = null;
            deferDepth++;
            try { prefab = build(); } finally { deferDepth--; }
            foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true)) { objects.Remove(t.gameObject); t.gameObject.isAsset = true; }
            if (deferDepth == 0) Build(() => { });
            return prefab;
        }

        public static void Run(float seconds, float dt = 1f / 60)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        public static void Frame(float dt = 1f / 60)
        {
            if (pendingScene != null)
            {
                string name = pendingScene;
                AsyncOperation op = pendingOperation;
                pendingScene = null;
                LoadScene(name);
                op.Finish();
            }
            Time.unscaledDeltaTime = dt;
            // Nothing caps deltaTime, so a long dt runs as many FixedUpdate passes below as fit
            // into it. Unity limits a frame's delta by Time.maximumDeltaTime, a third of a second
            // by default, which bounds those passes.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.frameCount++;

            foreach (MonoBehaviour m in Behaviours())
                if (!m.started && m.awoken && m.isActiveAndEnabled && !m.destroyed)
                {
                    m.started = true;
                    if (Call(m, "Start", null, true) is IEnumerator routine) m.StartCoroutine(routine);
                }
            // While FixedUpdate runs here, Time.deltaTime and Time.time still hold the frame's
            // values. Unity reports fixedDeltaTime and the fixed-step time inside FixedUpdate.
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
                foreach (MonoBehaviour m in Behaviours()) if (m.started && m.isActiveAndEnabled && !m.destroyed) Call(m, "FixedUpdate", null, true);
            foreach (MonoBehaviour m in Behaviours()) if (m.started && m.isActiveAndEnabled && !m.destroyed) Call(m, "Update", null, true);
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.time < inv.at) continue;
                if (inv.rate < 0) invokes.Remove(inv); else inv.at += Math.Max(inv.rate, 1e-4f);
                Call(inv.owner, inv.method, null);
            }
            StepCoroutines();
            foreach (MonoBehaviour m in Behaviours()) if (m.started && m.isActiveAndEnabled && !m.destroyed) Call(m, "LateUpdate", null, true);
            endOfFrame = true;
            StepCoroutines();
            endOfFrame = false;
            InputFrameEnd();
            foreach (var d in destroys.ToArray())
                if (d.Value <= Time.time) { destroys.Remove(d); d.Key.DestroyNow(); }
        }

        public static void SendApplicationFocus(bool focus)
        {
            foreach (MonoBehaviour m in Behaviours()) if (m.isActiveAndEnabled) Call(m, "OnApplicationFocus", new object[] { focus }, true);
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear(); sceneOrder.Clear();
            pendingScene = null; ActiveScene = ""; fixedTime = 0; QuitRequested = false; deferDepth = 0;
            Time.time = Time.unscaledTime = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
            ResetInput();
            ResetIO();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();
        }

        internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        internal static void Activate(Component c)
        {
            if (deferDepth > 0 || c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour m) Call(m, "Awake", null, true);
            }
            if (c is Behaviour b && b.enabledField && !c.enabledCalled && c.gameObject.activeInHierarchy && !c.destroyed)
            {
                c.enabledCalled = true;
                if (c is MonoBehaviour m) Call(m, "OnEnable", null, true);
            }
        }

        internal static void Deactivate(Component c, bool objectGoesInactive = true)
        {
            if (objectGoesInactive && c is MonoBehaviour owner) StopCoroutines(owner, co => true);
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            if (c is MonoBehaviour m) Call(m, "OnDisable", null, true);
        }

        internal static void SendDestroy(Component c)
        {
            if (c is MonoBehaviour m)
            {
                StopCoroutines(m, co => true);
                CancelInvoke(m, null);
                if (c.awoken) Call(m, "OnDestroy", null, true);
            }
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argCount);
            return methodCache[key] = found;
        }

        /// <summary>Calls a script method by name, as Unity's messages, Invoke and SendMessage do; an exception is logged, not thrown.</summary>
        internal static object Call(MonoBehaviour target, string name, object[] args, bool optional = false)
        {
            MethodInfo method = FindMethod(target.GetType(), name, args == null ? 0 : args.Length);
            if (method == null && args != null && args.Length == 1 && optional) method = FindMethod(target.GetType(), name, 0);
            if (method == null)
            {
                if (!optional) Debug.LogError(target.GetType().Name + " has no method " + name);
                return null;
            }
            try { return method.Invoke(target, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray()) { c.stopped = true; coroutines.Remove(c); }
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped || c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
                if (c.Ready(endOfFrame)) Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0 && !c.stopped)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator inner && !(y is CustomYieldInstruction)) { c.stack.Push(inner); continue; }
                c.Wait(y);
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == (object)owner && i.method == method);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool stopped, done;
        internal string methodName;
        object waiting;
        float resumeAt;

        internal bool Holds(IEnumerator routine) { return stack.Contains(routine); }

        internal void Wait(object y)
        {
            waiting = y;
            if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            if (y is WaitForSecondsRealtime r) resumeAt = Time.realtimeSinceStartup + r.seconds;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (waiting is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (waiting)
            {
                case WaitForSeconds _: return Time.time >= resumeAt - 1e-5f;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= resumeAt - 1e-5f;
                case Coroutine c: return c.done || c.stopped;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        /// <summary>
        /// progress stays at 0 until Finish jumps it to 1, when the next Frame loads the scene.
        /// allowSceneActivation below is stored but never read, so setting it false does not hold
        /// the load. Unity holds such a load at progress 0.9, with isDone false, until it is set
        /// true again.
        /// </summary>
        public float progress { get; private set; }
        public bool allowSceneActivation { get; set; } = true;
        internal void Finish() { isDone = true; progress = 1f; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float seconds;
        readonly float until;
        public WaitForSecondsRealtime(float time) { seconds = time; until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
}
