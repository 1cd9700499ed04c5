// Stand-in for the Unity player loop: object registry, lifecycle messages, coroutines, Invoke, scene loads, and the EngineHost driver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // What the host (tests, example runner) uses to drive the engine. Not Unity API.
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        public static Action<string> Output = Console.WriteLine;

        public static void Print(string line) => Output?.Invoke(line);

        // Forgets every object (marked destroyed, no callbacks), scenes, pending loads, invokes and coroutines.
        public static void Reset() => Runtime.Reset();

        public static void SetDataPath(string dir) => Application.SetDataPath(dir);

        public static void RegisterScene(string name, Action build) => Runtime.RegisterScene(name, build);

        // One frame of FrameTime unscaled seconds.
        public static void Frame() => Runtime.Frame();

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Runtime.Frame();
            }
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width_ = width;
            Screen.height_ = height;
        }

        // Seen from the next Frame().
        public static void SetMousePosition(Vector2 screenPosition) => Input.requestedMouse = new Vector3(screenPosition.x, screenPosition.y, 0f);

        public static void SetMouseButton(int button, bool down)
        {
            if (button >= 0 && button < Input.requestedButtons.Length)
            {
                Input.requestedButtons[button] = down;
            }
        }

        // GetKeyUp is true during the next frame only.
        public static void PressKey(KeyCode key) => Input.requestedKeys.Add(key);
    }

    internal static class Runtime
    {
        internal enum Wait { Running, NextFrame, Seconds, EndOfFrame, Coroutine }

        internal sealed class Messages
        {
            /// <summary>
            /// Only these seven messages are looked up, so methods such as FixedUpdate are never
            /// called here, whereas Unity also calls FixedUpdate and other physics and rendering
            /// messages.
            /// </summary>
            internal MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, OnDestroy;
        }

        internal sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal long order;
        }

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        private static readonly List<Behaviour> startQueue = new List<Behaviour>();
        private static readonly List<Component> deferred = new List<Component>();
        private static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly HashSet<Object> destroying = new HashSet<Object>(ReferenceEqualityComparer.Instance);

        private static int nextId = 1;
        private static long invokeOrder;
        internal static int holdDepth;
        private static string pendingScene;
        internal static Scene activeScene;

        // Time, kept in double so long runs do not drift.
        internal static double time;
        internal static double unscaledTime;
        internal static float deltaTime = EngineHost.FrameTime;
        internal static float timeScale = 1f;
        internal static int frameCount;

        internal static int NextId() => nextId++;

        internal static void Attach(GameObject go, Component c)
        {
            c.go_ = go;
            go.components.Add(c);
            components.Add(c);
            Sync(c);
        }

        // Brings one component's callbacks in line with its state: Awake on first activation in the
        // hierarchy (even when disabled), then OnEnable/OnDisable as "enabled and active" changes.
        // Held back (and replayed in creation order) while a scene builds or a tree is being copied.
        internal static void Sync(Component c)
        {
            if (c.destroyed || c.go_ is null)
            {
                return;
            }
            if (holdDepth > 0)
            {
                deferred.Add(c);
                return;
            }
            GameObject go = c.go_;
            bool active = go.activeInHierarchy;
            MonoBehaviour mb = c as MonoBehaviour;
            if (!active && mb is object)
            {
                StopCoroutines(co => co.owner == mb);
            }
            if (active && !c.awoken && !(c is Transform))
            {
                c.awoken = true;
                if (mb is object)
                {
                    Call(mb, mb.messages.Awake);
                }
                if (c.destroyed)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            if (!(c is Behaviour b))
            {
                return;
            }
            bool want = active && b.enabled && !c.destroyed;
            if (want && !b.enabledCalled)
            {
                b.enabledCalled = true;
                if (!b.started && !b.startQueued && mb is object)
                {
                    b.startQueued = true;
                    startQueue.Add(b);
                }
                b.OnEngineEnable();
                if (mb is object)
                {
                    Call(mb, mb.messages.OnEnable);
                }
            }
            else if (!want && b.enabledCalled)
            {
                b.enabledCalled = false;
                if (mb is object)
                {
                    Call(mb, mb.messages.OnDisable);
                }
                b.OnEngineDisable();
            }
        }

        internal static void SyncTree(GameObject root)
        {
            if (root is null)
            {
                return;
            }
            var list = new List<Component>();
            CollectTree(root, list);
            foreach (Component c in list)
            {
                Sync(c);
            }
        }

        private static void CollectTree(GameObject go, List<Component> list)
        {
            list.AddRange(go.components);
            foreach (Transform child in go.transform_.children)
            {
                CollectTree(child.go_, list);
            }
        }

        private static void CollectObjects(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform_.children)
            {
                CollectObjects(child.go_, list);
            }
        }

        internal static void EndHold()
        {
            if (--holdDepth > 0)
            {
                return;
            }
            holdDepth = 0;
            while (deferred.Count > 0)
            {
                Component[] batch = deferred.Distinct().OrderBy(c => c.instanceId).ToArray();
                deferred.Clear();
                foreach (Component c in batch)
                {
                    Sync(c);
                }
            }
        }

        internal static Messages MessagesFor(Type type)
        {
            lock (messageCache)
            {
                if (!messageCache.TryGetValue(type, out Messages m))
                {
                    m = new Messages
                    {
                        Awake = FindMessage(type, "Awake"),
                        OnEnable = FindMessage(type, "OnEnable"),
                        OnDisable = FindMessage(type, "OnDisable"),
                        Start = FindMessage(type, "Start"),
                        Update = FindMessage(type, "Update"),
                        LateUpdate = FindMessage(type, "LateUpdate"),
                        OnDestroy = FindMessage(type, "OnDestroy")
                    };
                    messageCache[type] = m;
                }
                return m;
            }
        }

        // Most derived declaration first, any access level, no parameters.
        private static MethodInfo FindMessage(Type type, string name)
        {
            for (Type k = type; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
            {
                MethodInfo m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        // For StartCoroutine(string) and Invoke: by name, any access level, up the hierarchy.
        internal static MethodInfo FindMethod(Type type, string name, bool allowOneParameter)
        {
            for (Type k = type; k != null && k != typeof(object); k = k.BaseType)
            {
                foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && (m.GetParameters().Length == 0 || (allowOneParameter && m.GetParameters().Length == 1)))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        private static object Call(MonoBehaviour mb, MethodInfo m) => m == null ? null : InvokeMethod(m, mb, null);

        // Exceptions from script callbacks are logged and the engine goes on, as in Unity.
        internal static object InvokeMethod(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            co.wait = Wait.Running;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(co);
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other)
                {
                    if (other.done)
                    {
                        continue;
                    }
                    co.wait = Wait.Coroutine;
                    other.waiters.Add(co);
                    return;
                }
                co.yieldFrame = frameCount;
                if (y is WaitForSeconds w)
                {
                    co.wait = Wait.Seconds;
                    co.resumeAt = time + w.seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.wait = Wait.EndOfFrame;
                }
                else
                {
                    // Any other yielded value, null included, waits one frame; a yielded
                    // WaitForFixedUpdate also just waits one frame here, whereas Unity resumes it
                    // after the next physics step.
                    co.wait = Wait.NextFrame;
                }
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine w in co.waiters.ToArray())
            {
                if (!w.done && w.wait == Wait.Coroutine)
                {
                    Step(w);
                }
            }
            co.waiters.Clear();
        }

        // A stopped coroutine never finishes, so whatever waits on it keeps waiting (as in Unity).
        private static void Stop(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            for (int i = coroutines.Count - 1; i >= 0; i--)
            {
                if (i < coroutines.Count && match(coroutines[i]))
                {
                    Stop(coroutines[i]);
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                bool due = endOfFrame
                    ? co.wait == Wait.EndOfFrame
                    : co.yieldFrame < frameCount && (co.wait == Wait.NextFrame || (co.wait == Wait.Seconds && time + 1e-9 >= co.resumeAt));
                if (due)
                {
                    Step(co);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            if (FindMethod(owner.GetType(), method, false) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = time + Math.Max(0f, delay), order = invokeOrder++ });
        }

        private static void RunInvokes()
        {
            InvokeEntry[] due = invokes.Where(i => i.due <= time + 1e-9).OrderBy(i => i.due).ThenBy(i => i.order).ToArray();
            foreach (InvokeEntry entry in due)
            {
                if (!invokes.Contains(entry))
                {
                    continue;
                }
                if (entry.owner.destroyed)
                {
                    invokes.Remove(entry);
                    continue;
                }
                invokes.Remove(entry);
                MethodInfo m = FindMethod(entry.owner.GetType(), entry.method, false);
                if (m != null)
                {
                    InvokeMethod(m, entry.owner, null);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed || !destroying.Add(obj))
            {
                return;
            }
            try
            {
                // A Transform matches none of these branches, so it is left alone and no message
                // is logged; Unity logs an error when asked to destroy a Transform.
                if (obj is GameObject go)
                {
                    DestroyGameObject(go);
                }
                else if (obj is Component c && !(c is Transform))
                {
                    DestroyComponent(c);
                }
                else if (!(obj is Component))
                {
                    obj.destroyed = true;
                }
            }
            finally
            {
                destroying.Remove(obj);
            }
        }

        // OnDisable (if it counted as enabled) then OnDestroy (if awoken), children too; then detached.
        private static void DestroyGameObject(GameObject root)
        {
            var tree = new List<GameObject>();
            CollectObjects(root, tree);
            foreach (GameObject g in tree)
            {
                g.pendingDestroy = true;
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    DisableForDestroy(c);
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    {
                        Call(mb, mb.messages.OnDestroy);
                    }
                }
            }
            if (root.destroyed)
            {
                return;
            }
            root.transform_.AttachTo(null);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    Forget(c);
                }
            }
            gameObjects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        private static void DestroyComponent(Component c)
        {
            c.pendingDestroy = true;
            DisableForDestroy(c);
            if (c is MonoBehaviour mb && mb.awoken)
            {
                Call(mb, mb.messages.OnDestroy);
            }
            Forget(c);
            c.go_?.components.Remove(c);
            components.Remove(c);
        }

        private static void DisableForDestroy(Component c)
        {
            if (c is Behaviour b && b.enabledCalled && !c.destroyed)
            {
                b.enabledCalled = false;
                if (c is MonoBehaviour mb)
                {
                    Call(mb, mb.messages.OnDisable);
                }
                b.OnEngineDisable();
            }
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        private static void RunPendingDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = pendingDestroys.Where(p => p.Value <= time + 1e-9).ToList();
                if (due.Count == 0)
                {
                    return;
                }
                pendingDestroys.RemoveAll(p => p.Value <= time + 1e-9);
                foreach (KeyValuePair<Object, double> p in due)
                {
                    DestroyNow(p.Key);
                }
            }
        }

        private static bool IsPendingDestroy(Component c)
        {
            if (c.pendingDestroy)
            {
                return true;
            }
            for (Transform t = c.transform; t is object; t = t.parent_)
            {
                if (t.go_.pendingDestroy)
                {
                    return true;
                }
            }
            return false;
        }

        internal static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // Takes effect at the start of the next Frame().
        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        private static void LoadScene(string name)
        {
            foreach (GameObject g in gameObjects.ToArray())
            {
                if (!g.destroyed && g.transform_.parent_ is null && !g.dontDestroyOnLoad)
                {
                    DestroyNow(g);
                }
            }
            int index = scenes.FindIndex(s => s.Key == name);
            activeScene = new Scene(name);
            // Awake/OnEnable are held while the builder runs, then given in creation order.
            holdDepth++;
            try
            {
                scenes[index].Value?.Invoke();
            }
            finally
            {
                EndHold();
            }
        }

        internal static void Frame()
        {
            frameCount++;
            // Every frame here advances by exactly FrameTime times timeScale, so runs repeat
            // exactly; Unity measures deltaTime from the real duration of each frame.
            deltaTime = EngineHost.FrameTime * timeScale;
            unscaledTime += EngineHost.FrameTime;
            time += deltaTime;

            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
            Input.BeginFrame();
            RunStarts();
            // Update runs in the order components were created; Unity gives no such ordering
            // unless a script execution order is set.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.messages.Update != null && mb.started && mb.enabledCalled && !mb.destroyed)
                {
                    Call(mb, mb.messages.Update);
                }
            }
            RunInvokes();
            ResumeCoroutines(false);
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.messages.LateUpdate != null && mb.started && mb.enabledCalled && !mb.destroyed)
                {
                    Call(mb, mb.messages.LateUpdate);
                }
            }
            ResumeCoroutines(true);
            RunPendingDestroys();
        }

        // Start before the first Update; repeated while new components appear. A Start that returns
        // IEnumerator runs as a coroutine.
        private static void RunStarts()
        {
            for (int guard = 0; guard < 1000 && startQueue.Count > 0; guard++)
            {
                Behaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (Behaviour b in batch)
                {
                    b.startQueued = false;
                    if (b.destroyed || b.started || !b.enabledCalled || IsPendingDestroy(b))
                    {
                        continue;
                    }
                    b.started = true;
                    MonoBehaviour mb = (MonoBehaviour)b;
                    if (Call(mb, mb.messages.Start) is IEnumerator routine && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    {
                        StartCoroutine(mb, routine, "Start");
                    }
                }
            }
        }

        internal static void Reset()
        {
            foreach (GameObject g in gameObjects)
            {
                g.destroyed = true;
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            foreach (Coroutine co in coroutines)
            {
                co.done = true;
            }
            gameObjects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            startQueue.Clear();
            deferred.Clear();
            scenes.Clear();
            holdDepth = 0;
            pendingScene = null;
            activeScene = default(Scene);
            time = unscaledTime = 0;
            deltaTime = EngineHost.FrameTime;
            timeScale = 1f;
            frameCount = 0;
            Input.Reset();
            Social.Reset();
            Screen.width_ = 1080;
            Screen.height_ = 1920;
        }
    }
}
