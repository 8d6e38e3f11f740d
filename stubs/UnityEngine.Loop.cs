// Stand-in for UnityEngine's player loop: EngineLoop (the host's frame driver), lifecycle messages, coroutines, Time, Input, Debug.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only (not Unity API): drives frames, holds the scene roots and simulates taps and clicks.
    /// </summary>
    public static class EngineLoop
    {
        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly MainThreadContext s_Context = new MainThreadContext();
        internal static readonly List<GameObject> s_Held = new List<GameObject>();
        private static bool s_MouseDownPending, s_MouseUpPending;
        internal static bool s_MouseDown, s_MouseUp;
        private static string s_DataFolder;

        internal static readonly string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Where PlayerPrefs live (prefs.json); env CARFACTORY_DATA, else ~/.carfactory.</summary>
        public static string DataFolder
        {
            get => s_DataFolder ??= Environment.GetEnvironmentVariable("CARFACTORY_DATA") is string env && env.Length > 0
                ? env
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".carfactory");
            set
            {
                s_DataFolder = value;
                PlayerPrefs.Unload();
            }
        }

        /// <summary>When on (env CARFACTORY_VERBOSE), Debug.Log/LogWarning print to stdout.</summary>
        public static bool Verbose { get; set; } = Environment.GetEnvironmentVariable("CARFACTORY_VERBOSE") != null;

        /// <summary>Every Debug.LogError/LogException and every exception caught from game code.</summary>
        public static List<string> Errors { get; } = new List<string>();

        public static IEnumerable<GameObject> Roots => s_Roots.Where(r => !r.m_Destroyed).ToList();

        public static void Step(float deltaTime = 1f / 60)
        {
            EnsureContext();
            Time.Advance(deltaTime);
            s_MouseDown = s_MouseDownPending;
            s_MouseUp = s_MouseUpPending;
            s_MouseDownPending = s_MouseUpPending = false;

            RunStarts();
            foreach (GameObject go in s_Held.ToList())
            {
                // OnMouseOver goes only to objects currently held by Press, each frame. Unity
                // sends it every frame the pointer hovers over the collider, whether or not a
                // button is down.
                SendMouse(go, "OnMouseOver");
            }
            foreach (MonoBehaviour b in s_Behaviours.ToList())
            {
                if (b.m_Started && b.m_OnEnableCalled && !b.m_Destroyed)
                {
                    Lifecycle.Call(b, "Update");
                }
            }
            Coroutines.Tick(false);
            DG.Tweening.DOTween.ManualUpdate(Time.deltaTime);
            s_Context.Pump();
            foreach (MonoBehaviour b in s_Behaviours.ToList())
            {
                if (b.m_Started && b.m_OnEnableCalled && !b.m_Destroyed)
                {
                    Lifecycle.Call(b, "LateUpdate");
                }
            }
            Coroutines.Tick(true);
            ProcessDestroys();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_MouseDown = s_MouseUp = false;
        }

        public static void Run(float seconds, float dt = 1f / 60)
        {
            for (int n = (int)Math.Ceiling(seconds / dt - 1e-3); n > 0; n--)
            {
                Step(dt);
            }
        }

        /// <summary>Destroys every scene object now (OnDisable/OnDestroy run), drops pending work, time back to 0.</summary>
        public static void Reset()
        {
            EnsureContext();
            for (int pass = 0; pass < 10 && s_Roots.Count > 0; pass++)
            {
                foreach (GameObject root in s_Roots.ToList())
                {
                    DestroyNow(root);
                }
            }
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
            s_Held.Clear();
            s_MouseDownPending = s_MouseUpPending = s_MouseDown = s_MouseUp = false;
            Coroutines.Clear();
            DG.Tweening.DOTween.KillAll();
            s_Context.Clear();
            Resources.ClearCache();
            PlayerPrefs.Unload();
            Time.Reset();
            lock (Errors)
            {
                Errors.Clear();
            }
        }

        /// <summary>Calls a message such as OnApplicationPause(true) on every behaviour of every active object.</summary>
        public static void SendAppMessage(string name, params object[] args)
        {
            EnsureContext();
            foreach (MonoBehaviour b in s_Behaviours.ToList())
            {
                if (!b.m_Destroyed && b.gameObject.activeInHierarchy)
                {
                    Lifecycle.Call(b, name, args);
                }
            }
        }

        /// <summary>Press and release at once: OnMouseDown, OnMouseUp, OnMouseUpAsButton, OnMouseExit.</summary>
        public static void Tap(GameObject go)
        {
            Press(go);
            Release(go);
        }

        /// <summary>Starts holding go: OnMouseDown now, OnMouseOver every frame, Input.touchCount is 1.</summary>
        public static void Press(GameObject go)
        {
            EnsureContext();
            if (!CanTouch(go) || s_Held.Contains(go))
            {
                return;
            }
            s_Held.Add(go);
            s_MouseDownPending = true;
            Input.mousePosition = go.transform.position;
            SendMouse(go, "OnMouseDown");
        }

        public static void Release(GameObject go)
        {
            EnsureContext();
            if (!s_Held.Remove(go))
            {
                return;
            }
            s_MouseUpPending = true;
            SendMouse(go, "OnMouseUp");
            // OnMouseUpAsButton is sent on every release, with no check of where the release
            // happens. Unity sends it only when the button is released over the same collider that
            // was pressed.
            SendMouse(go, "OnMouseUpAsButton");
            SendMouse(go, "OnMouseExit");
        }

        /// <summary>A UI tap: Button → onClick, Toggle → isOn flips; only when interactable and active.</summary>
        public static void Click(GameObject go)
        {
            EnsureContext();
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            try
            {
                if (go.GetComponent<UI.Button>() is UI.Button btn && btn.IsInteractable())
                {
                    btn.onClick.Invoke();
                }
                else if (go.GetComponent<UI.Toggle>() is UI.Toggle tg && tg.IsInteractable())
                {
                    tg.isOn = !tg.isOn;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static bool CanTouch(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            Collider[] colliders = go.GetComponents<Collider>();
            return colliders.Length == 0 || colliders.Any(c => c.enabled);
        }

        private static void SendMouse(GameObject go, string message)
        {
            if (go == null || go.m_Destroyed)
            {
                return;
            }
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (b.isActiveAndEnabled)
                {
                    Lifecycle.Call(b, message);
                }
            }
        }

        internal static void EnsureContext()
        {
            if (SynchronizationContext.Current != s_Context)
            {
                SynchronizationContext.SetSynchronizationContext(s_Context);
            }
        }

        internal static void AddRoot(GameObject go)
        {
            EnsureContext();
            s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => s_Roots.Remove(go);

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> todo = s_Behaviours.Where(b => !b.m_Started && b.m_OnEnableCalled && !b.m_Destroyed).ToList();
                if (todo.Count == 0)
                {
                    return;
                }
                foreach (MonoBehaviour b in todo)
                {
                    if (!b.m_Started && b.m_OnEnableCalled && !b.m_Destroyed)
                    {
                        b.m_Started = true;
                        Lifecycle.Call(b, "Start");
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        /// <summary>OnDestroy may destroy more; those go too, within a bounded number of passes.</summary>
        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 100 && s_PendingDestroy.Count > 0; pass++)
            {
                List<Object> due = s_PendingDestroy.ToList();
                s_PendingDestroy.Clear();
                due.ForEach(DestroyNow);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Lifecycle.Deactivate(go, true);
                }
                List<Transform> tree = go.transform.SelfAndDescendants().ToList();
                foreach (Transform t in tree)
                {
                    foreach (MonoBehaviour b in t.gameObject.GetComponents<MonoBehaviour>())
                    {
                        Coroutines.StopAll(b);
                        if (b.m_Awoken)
                        {
                            Lifecycle.Call(b, "OnDestroy");
                        }
                    }
                }
                foreach (Transform t in tree)
                {
                    t.gameObject.m_Components.ForEach(c => c.m_Destroyed = true);
                    t.gameObject.m_Destroyed = true;
                }
                Transform tr = go.transform;
                if (tr.m_Parent != null)
                {
                    tr.m_Parent.m_Children.Remove(tr);
                    tr.m_Parent = null;
                }
                s_Roots.Remove(go);
                s_Held.RemoveAll(h => h.m_Destroyed);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    Lifecycle.Sleep(b);
                    Coroutines.StopAll(b);
                    if (b.m_Awoken)
                    {
                        Lifecycle.Call(b, "OnDestroy");
                    }
                }
                c.m_Destroyed = true;
                c.gameObject?.m_Components.Remove(c);
            }
            else
            {
                o.m_Destroyed = true;
            }
        }
    }

    /// <summary>Awake/OnEnable/OnDisable bookkeeping and reflective message calls (cached per type).</summary>
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        private static MethodInfo Find(Type type, string name, int argc)
        {
            lock (s_Methods)
            {
                if (!s_Methods.TryGetValue((type, name, argc), out MethodInfo m))
                {
                    for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
                    }
                    s_Methods[(type, name, argc)] = m;
                }
                return m;
            }
        }

        /// <summary>Calls the message if the type has it; exceptions are logged, not thrown.</summary>
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            try
            {
                // If a message returns IEnumerator, such as IEnumerator Start(), the call here
                // discards the enumerator, so the method's body never runs. Unity starts such a
                // message as a coroutine.
                Find(b.GetType(), name, args.Length)?.Invoke(b, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                EngineLoop.s_Behaviours.Add(b);
                Call(b, "Awake");
            }
            if (b.enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_OnEnableCalled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour b)
        {
            if (b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = false;
                Call(b, "OnDisable");
            }
        }

        internal static void OnEnabledChanged(MonoBehaviour b)
        {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled)
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was)
            {
                Activate(go);
            }
            else if (was && !now)
            {
                Deactivate(go, true);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    Wake(mb);
                }
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Activate(t.gameObject);
                }
            }
        }

        /// <summary>OnDisable down the tree; coroutines of deactivated objects stop, like Unity.</summary>
        internal static void Deactivate(GameObject go, bool top)
        {
            if (!top && !go.m_ActiveSelf)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_OnEnableCalled)
                {
                    Coroutines.StopAll(mb);
                    Sleep(mb);
                }
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
            {
                Deactivate(t.gameObject, false);
            }
        }
    }

    /// <summary>Runs the main thread's posted work (await continuations) inside frames.</summary>
    internal sealed class MainThreadContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback cb, object state)> m_Queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state) => m_Queue.Enqueue((d, state));

        internal void Pump()
        {
            for (int n = 0; n < 10000 && m_Queue.TryDequeue(out var item); n++)
            {
                try
                {
                    item.cb(item.state);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal void Clear()
        {
            while (m_Queue.TryDequeue(out _))
            {
            }
        }
    }

    public class YieldInstruction
    {
        /// <summary>Stand-in hook: a coroutine that yields this waits while it is true.</summary>
        internal virtual bool keepWaiting => false;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_WaitFrame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal override bool keepWaiting => !m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Runs as a nested routine that yields null each frame until the predicate holds.</summary>
    public sealed class WaitUntil : IEnumerator
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public object Current => null;
        public bool MoveNext() => !m_Predicate();
        public void Reset()
        {
        }
    }

    /// <summary>Coroutine scheduling: resumes after Update (or at end of frame for WaitForEndOfFrame).</summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            s_All.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_All.Where(c => ReferenceEquals(c.m_Owner, owner)).ToList())
            {
                Finish(co);
            }
        }

        internal static void Clear()
        {
            s_All.ForEach(c => c.m_Done = true);
            s_All.Clear();
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_All.Remove(co);
        }

        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine co in s_All.ToList())
            {
                if (co.m_Done || (co.m_Wait is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                if (co.m_Owner == null || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (endOfFrame ? co.m_WaitFrame <= Time.frameCount : co.m_WaitFrame < Time.frameCount && Ready(co))
                {
                    Advance(co);
                }
            }
        }

        private static bool Ready(Coroutine co) =>
            co.m_Wait is WaitForSeconds ? Time.time >= co.m_ResumeAt - 1e-6f : !(co.m_Wait is YieldInstruction y && y.keepWaiting);

        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds w)
                {
                    co.m_ResumeAt = Time.time + w.m_Seconds;
                }
                return;
            }
        }
    }

    /// <summary>Game time; timeScale is always 1, so unscaled and scaled time are the same.</summary>
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime => deltaTime;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt;
            time += dt;
        }

        internal static void Reset()
        {
            deltaTime = time = 0;
            frameCount = 0;
        }
    }

    public static class Input
    {
        /// <summary>
        /// Nothing here reads this value, and touchCount never exceeds 1 whatever it holds. In
        /// Unity, turning it on lets several fingers count at once.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>1 while EngineLoop.Press holds an object.</summary>
        public static int touchCount => EngineLoop.s_Held.Count > 0 ? 1 : 0;

        /// <summary>The last pressed object's position (screen and world coincide in the stand-in).</summary>
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>The host has no keyboard.</summary>
        public static bool GetKeyDown(KeyCode key) => false;
        /// <summary>
        /// Only button 0 can report anything in these three methods, so buttons 1 and 2 always give
        /// false. Unity tracks the right and middle buttons as well.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && EngineLoop.s_MouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && EngineLoop.s_MouseUp;
        public static bool GetMouseButton(int button) => button == 0 && EngineLoop.s_Held.Count > 0;
    }

    public enum KeyCode
    {
        S = 115,
    }

    public sealed class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    /// <summary>Log/LogWarning print only when EngineLoop.Verbose and logEnabled; errors always go to EngineLoop.Errors and stderr.</summary>
    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        public static void Log(object message) => Print("", message);
        public static void LogWarning(object message) => Print("Warning: ", message);
        public static void LogError(object message) => Error(message?.ToString() ?? "Null");
        /// <summary>
        /// This is internal here, while Unity's Debug.LogException is public.
        /// </summary>
        internal static void LogException(Exception exception) => Error(exception.ToString());

        private static void Print(string prefix, object message)
        {
            if (EngineLoop.Verbose && unityLogger.logEnabled)
            {
                Console.WriteLine(prefix + (message ?? "Null"));
            }
        }

        /// <summary>
        /// Errors are recorded and printed even when unityLogger.logEnabled is false or Verbose is
        /// off. In Unity, turning logEnabled off silences errors too.
        /// </summary>
        private static void Error(string text)
        {
            lock (EngineLoop.Errors)
            {
                EngineLoop.Errors.Add(text);
            }
            Console.Error.WriteLine("Error: " + text);
        }
    }
}
