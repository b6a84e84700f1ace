// Stand-in for the Unity engine: the frame loop (Awake, OnEnable, Start, Update, LateUpdate, camera render messages, OnGUI, FixedUpdate, coroutines, Invoke, destruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Step hands this fixed length to Time.Advance on every frame, whereas the engine uses
        /// each frame's measured length.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(MonoBehaviour mb, string method, float at, float repeat, bool realtime, Action action)> timed = new List<(MonoBehaviour, string, float, float, bool, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static float fixedAccumulator;

        // Raised once per frame after every Update, before LateUpdate: libraries that tick with the frame hang on it.
        public static event Action Frame;
        // Raised by Reset so that libraries drop their state.
        public static event Action Resetting;
        // Called once per fixed step by the physics part of the stand-in.
        public static Action<float> PhysicsStep;
        // Exceptions that scripts threw inside the loop (the engine logs them and goes on).
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed).ToArray();
        internal static void Register(GameObject g) => objects.Add(g);

        public static void Step()
        {
            Time.Advance(FrameTime);
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                // Start runs after the fixed steps here, and FixedUpdate needs a started script,
                // so a new script gets its first FixedUpdate a frame later; the engine calls Start
                // before a script's first FixedUpdate.
                ForEachBehaviour(mb => Call(mb, "FixedUpdate"), true);
                Guard(() => PhysicsStep?.Invoke(Time.fixedDeltaTime));
            }
            ForEachBehaviour(mb =>
            {
                if (mb.started) return;
                mb.started = true;
                if (Call(mb, "Start", null, out var r) && r is IEnumerator e) mb.StartCoroutine(e);
            }, false);
            ForEachBehaviour(mb => Call(mb, "Update"), true);
            RunTimed();
            ForEachRoutine(false);
            Guard(() => Frame?.Invoke());
            ForEachBehaviour(mb => Call(mb, "LateUpdate"), true);
            // Each enabled camera renders (nothing is drawn): scripts on it hear OnPreCull and OnPostRender.
            ForEachBehaviour(mb => { var cam = mb.GetComponent<Camera>(); if (cam != null && cam.enabled) { Call(mb, "OnPreCull"); Call(mb, "OnPostRender"); } }, true);
            // OnGUI is called once per frame here, while the engine calls it at least twice a
            // frame, for a layout event and a repaint.
            ForEachBehaviour(mb => Call(mb, "OnGUI"), true);
            ForEachRoutine(true);
            FlushDestroy();
            SceneManager.EndOfFrame();
            FlushDestroy();
            Input.EndFrame();
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed) DestroyNow(g);
            objects.Clear(); destroyQueue.Clear(); timed.Clear(); Errors.Clear();
            fixedAccumulator = 0f;
            Time.Restart();
            SceneManager.Restart();
            Input.Clear();
            Resetting?.Invoke();
        }

        static void ForEachBehaviour(Action<MonoBehaviour> action, bool requireStarted)
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.awoken && g.activeInHierarchy && (!requireStarted || mb.started))
                        action(mb);
            }
        }

        static void ForEachRoutine(bool endOfFrame)
        {
            foreach (var g in objects.ToArray())
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.routines.Count > 0)
                        foreach (var r in mb.routines.ToArray()) if (r.WantsEndOfFrame == endOfFrame) r.Tick();
        }

        internal static void Schedule(float delay, bool realtime, Action action) =>
            timed.Add((null, null, (realtime ? Time.realtimeSinceStartup : Time.time) + delay, -1f, realtime, action));
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat) =>
            timed.Add((mb, method, Time.time + delay, repeat, false, null));
        internal static void CancelInvoke(MonoBehaviour mb, string method) => timed.RemoveAll(t => t.mb == mb && (method == null || t.method == method));

        static void RunTimed()
        {
            foreach (var t in timed.ToArray())
            {
                if ((t.realtime ? Time.realtimeSinceStartup : Time.time) < t.at || !timed.Contains(t)) continue;
                timed.Remove(t);
                if (t.action != null) { Guard(t.action); continue; }
                if (!t.mb) continue;
                if (t.repeat >= 0f) timed.Add((t.mb, t.method, t.at + Math.Max(t.repeat, FrameTime), t.repeat, false, null));
                if (t.mb.isActiveAndEnabled || t.repeat < 0f) Call(t.mb, t.method);
            }
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Report(e); }
        }
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e);
            Debug.LogException(e);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && (x.GetParameters().Length == args || (args == 1 && x.GetParameters().Length == 0)));
            return methods[key] = m;
        }

        internal static bool Call(Object target, string name, object arg = null) => Call(target, name, arg, out _);
        internal static bool Call(Object target, string name, object arg, out object result)
        {
            result = null;
            var m = FindMethod(target.GetType(), name, arg == null ? 0 : 1);
            if (m == null && arg == null) m = FindOptional(target.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            try { result = m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) }); }
            catch (Exception e) { Report(e); }
            return true;
        }
        static MethodInfo FindOptional(Type type, string name)
        {
            var m = FindMethod(type, name, 1);
            return m != null && m.GetParameters().Length == 1 && (m.GetParameters()[0].HasDefaultValue || !m.GetParameters()[0].ParameterType.IsValueType) ? m : null;
        }

        internal static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour mb)
            {
                Call(mb, "Awake");
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
            }
        }
        internal static void Activate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
            {
                if (c.destroyed || !g.activeInHierarchy) continue;
                if (!c.awoken) Wake(c);
                else if (c is MonoBehaviour mb && mb.enabled) Call(mb, "OnEnable");
            }
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled) Call(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
        }

        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }
        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (Object.Alive(o)) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var child in g.Hierarchy().Reverse().ToList())
                {
                    bool wasActive = child.activeInHierarchy;
                    foreach (var c in child.components.ToArray()) DestroyComponent(c, wasActive);
                    child.destroyed = true;
                }
                g.transform.SetParentRaw(null);
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c) { DestroyComponent(c, c.gameObject != null && c.gameObject.activeInHierarchy); c.gameObject?.components.Remove(c); }
            else { Call(o, "OnDisable"); Call(o, "OnDestroy"); o.destroyed = true; }
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabled) Call(mb, "OnDisable");
                mb.StopAllCoroutines();
                Call(mb, "OnDestroy");
                timed.RemoveAll(t => t.mb == mb);
            }
            c.destroyed = true;
        }

        internal static void UnloadScene()
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public virtual bool isDone => done;
        public virtual float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        protected internal void Finish() { if (done) return; done = true; progress = 1f; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        float waitUntil;
        internal string methodName;
        internal IEnumerator Root { get; }
        public bool IsFinished { get; private set; }
        internal bool WantsEndOfFrame => waitFor is WaitForEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; Root = routine; stack.Push(routine); }

        internal void Stop() { IsFinished = true; stack.Clear(); owner.routines.Remove(this); }

        internal void Tick()
        {
            if (IsFinished) return;
            switch (waitFor)
            {
                case WaitForSeconds _ when Time.time < waitUntil: return;
                case Coroutine c when !c.IsFinished: return;
                case AsyncOperation op when !op.isDone: return;
            }
            Advance();
        }

        internal void Advance()
        {
            waitFor = null;
            while (!IsFinished)
            {
                if (stack.Count == 0) { Stop(); return; }
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { EngineLoop.Report(e); Stop(); return; }
                if (IsFinished) return;
                if (!more) { stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = cur;
                if (cur is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
        }
    }
}
