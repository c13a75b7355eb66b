// Stand-in for Unity's engine loop for this project: the host calls Engine.Frame once per frame.
// Not a Unity type. All state is in plain static fields with initializers, so a test harness can
// reset it by re-running the type initializers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float timeLeft;
            public int frame;
        }

        internal static List<GameObject> sceneObjects = new List<GameObject>();
        internal static List<Behaviour> liveBehaviours = new List<Behaviour>();
        internal static List<Behaviour> startQueue = new List<Behaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static bool quitHandled;
        static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        const float Epsilon = 1e-5f;
        static Engine() { quitHandled = false; }   // explicit: default-valued initializers are not emitted, and a harness resets state by re-running type initializers

        // One frame: Starts, Updates, coroutines, Invoke timers, then deferred destroys.
        // Returns false once Application.Quit() was called.
        public static bool Frame(float deltaTime, params KeyCode[] keysDown)
        {
            // A frame here runs no FixedUpdate, LateUpdate or OnGUI, unlike Unity's player loop.
            if (Application.quitRequested) { HandleQuit(); return false; }
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Input.keysDown = new HashSet<KeyCode>(keysDown ?? new KeyCode[0]);
            int frame = Time.frameCount;

            // Start, for components that came alive since the last frame.
            Behaviour[] starting = startQueue.ToArray();
            startQueue.Clear();
            foreach (Behaviour b in starting)
            {
                b.startQueued = false;
                if (b.destroyed || b.started || !b.alive) continue;
                b.started = true;
                CallMessage(b, "Start");
            }

            // Update, on a snapshot: components that come alive now start next frame.
            foreach (Behaviour b in liveBehaviours.ToArray())
            {
                if (b.destroyed || !b.alive || !b.started) continue;
                CallMessage(b, "Update");
            }

            // Coroutines.
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                if (co.lastFrame == frame) continue;
                if (co.waitFor is WaitForSeconds)
                {
                    co.waitLeft -= deltaTime;
                    if (co.waitLeft > Epsilon) continue;
                }
                else if (co.waitFor is WWW)
                {
                    if (!((WWW)co.waitFor).isDone) continue;
                }
                else if (co.waitFor is Coroutine)
                {
                    if (!((Coroutine)co.waitFor).done) continue;
                }
                co.waitFor = null;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);

            // Invoke timers.
            foreach (PendingInvoke inv in invokes.ToArray())
            {
                if (inv.frame == frame) continue;
                inv.timeLeft -= deltaTime;
                if (inv.timeLeft > Epsilon) continue;
                invokes.Remove(inv);
                if (inv.owner.destroyed) continue;
                CallMessage(inv.owner, inv.method);
            }
            invokes.RemoveAll(i => i.owner.destroyed);

            if (Application.quitRequested) HandleQuit();
            RunPendingDestroys();
            Input.keysDown = new HashSet<KeyCode>();
            return !Application.quitRequested;
        }

        static void HandleQuit()
        {
            if (quitHandled) return;
            quitHandled = true;
            foreach (Behaviour b in liveBehaviours.ToArray())
                if (!b.destroyed && b.alive) CallMessage(b, "OnApplicationQuit");
            RunPendingDestroys();
        }

        static void RunPendingDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        // ---- activity and lifecycle ----

        // Brings the lifecycle of every component under go in line with its live-active state.
        internal static void RefreshTree(GameObject go)
        {
            if (!go.inScene) return;
            foreach (GameObject g in go.SubTree())
            {
                if (g.destroyed) continue;
                foreach (Component c in g.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if ((object)b != null) RefreshBehaviour(b);
                }
            }
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            if (b.destroyed || (object)b.go == null) return;
            bool live = b.go.IsLiveActive();
            if (live && !b.awoken)
            {
                b.awoken = true;
                CallMessage(b, "Awake");
                if (b.destroyed) return;
                live = b.go.IsLiveActive();
            }
            bool shouldBeAlive = live && b.isEnabled;
            if (shouldBeAlive && !b.alive)
            {
                b.alive = true;
                liveBehaviours.Add(b);
                CallMessage(b, "OnEnable");
                if (b.alive && !b.started && !b.startQueued)
                {
                    b.startQueued = true;
                    startQueue.Add(b);
                }
            }
            else if (!shouldBeAlive && b.alive)
            {
                b.alive = false;
                liveBehaviours.Remove(b);
                if (!live) StopCoroutines(b);
                CallMessage(b, "OnDisable");
            }
        }

        static void StopCoroutines(Behaviour b)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)b) c.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                List<GameObject> tree = go.SubTree();
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray()) Disable(c);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray()) Kill(c);
                    g.destroyed = true;
                    if (g.inScene) sceneObjects.Remove(g);
                }
                if ((object)go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr);
                go.tr.parentTr = null;
                return;
            }
            Component comp = obj as Component;
            if ((object)comp == null || comp is Transform) return;   // Unity refuses to destroy a Transform
            Disable(comp);
            Kill(comp);
            if ((object)comp.go != null) comp.go.components.Remove(comp);
        }

        static void Disable(Component c)
        {
            Behaviour b = c as Behaviour;
            if ((object)b == null || !b.alive || b.destroyed) return;
            b.alive = false;
            liveBehaviours.Remove(b);
            StopCoroutines(b);
            CallMessage(b, "OnDisable");
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            Behaviour b = c as Behaviour;
            if ((object)b != null)
            {
                StopCoroutines(b);
                if (b.awoken) CallMessage(b, "OnDestroy");
                invokes.RemoveAll(i => i.owner == (object)b);
            }
            c.destroyed = true;
        }

        // A copy of original placed under parent before its lifecycle runs (used by UIScrollList).
        internal static Object InstantiateUnder(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent);
        }

        // A new child object of parent (in the scene when parent is).
        internal static GameObject NewChild(GameObject parent, string name)
        {
            GameObject g = new GameObject(name, parent.inScene);
            g.tr.parent = parent.tr;
            return g;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null || owner.destroyed) return null;
            if ((object)owner.go == null || !owner.go.IsLiveActive())
            {
                Console.Error.WriteLine("[Engine] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.methodName = methodName;
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);   // the first step runs now, as in Unity
            return co;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e, co.owner, "coroutine"); co.done = true; return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) co.waitLeft = ((WaitForSeconds)y).seconds;
                // Any other yielded value, null included, waits until the next frame's coroutine
                // pass, so Unity's WaitForEndOfFrame or WaitForFixedUpdate would not resume at the
                // points Unity uses.
                co.waitFor = (y is WaitForSeconds || y is WWW || y is Coroutine) ? y : null;
                return;
            }
        }

        // ---- reflection helpers ----

        // Instance method by name and parameter count, public or private, walking base classes.
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + paramCount;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition) { found = m; break; }
            methodCache[key] = found;
            return found;
        }

        // Calls a no-argument message (Awake, Start, Update, ...) if the component has it.
        internal static void CallMessage(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name, 0);
            if (m == null) return;
            object r = Call(c, m, null);
            IEnumerator e = r as IEnumerator;
            MonoBehaviour mb = c as MonoBehaviour;
            // Any message that returns an IEnumerator is run as a coroutine here, whereas Unity
            // does this for Start and some event messages but not for Awake or Update.
            if (e != null && (object)mb != null) StartCoroutine(mb, e, name);
        }

        // Script exceptions are reported on stderr and the engine carries on, as Unity does.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, target, m.Name); }
            catch (Exception e) { Report(e, target, m.Name); }
            return null;
        }

        static void Report(Exception e, object target, string where)
        {
            Console.Error.WriteLine("[Exception] " + target.GetType().Name + "." + where + ": " + e);
        }

        // Type by name among loaded assemblies: as given, then in the UnityEngine namespace.
        internal static Type FindType(string name)
        {
            Type t;
            if (typeCache.TryGetValue(name, out t)) return t;
            t = Search(name) ?? Search("UnityEngine." + name);
            if (t == null)
            {
                try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
                t = Search(name) ?? Search("UnityEngine." + name);
            }
            if (t != null) typeCache[name] = t;
            return t;
        }

        static Type Search(string fullName)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(fullName, false);
                if (t != null) return t;
            }
            return null;
        }
    }
}
