// Stand-in for Unity's engine (UnityEngine.GameObject) for this project.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeSelf = true;
        internal bool inScene;          // false for prefabs loaded from Resources

        // A live, active scene root.
        public GameObject(string name) : this(name, true) { }
        public GameObject() : this("New Game Object", true) { }

        internal GameObject(string name, bool inScene)
        {
            objName = name;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            if (inScene)
            {
                this.inScene = true;
                Engine.sceneObjects.Add(this);
            }
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }

        // Unity 3: sets this object only; children follow through the hierarchy. Prefabs read as inactive.
        public bool active
        {
            get { return activeSelf && inScene; }
            set
            {
                if (destroyed) return;
                activeSelf = value;
                Engine.RefreshTree(this);
            }
        }

        public void SetActiveRecursively(bool state)
        {
            if (destroyed) return;
            foreach (GameObject g in SubTree()) g.activeSelf = state;
            Engine.RefreshTree(this);
        }

        internal bool IsLiveActive()
        {
            if (!inScene || destroyed) return false;
            for (Transform t = tr; (object)t != null; t = t.parentTr)
                if (!t.go.activeSelf) return false;
            return true;
        }

        // This object and all descendants, parents first.
        internal List<GameObject> SubTree()
        {
            List<GameObject> list = new List<GameObject>();
            Collect(this, list);
            return list;
        }
        static void Collect(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform c in g.tr.children.ToArray()) Collect(c.go, list);
        }

        public Component AddComponent(Type componentType)
        {
            if (destroyed) return null;
            if (componentType == typeof(Transform)) return tr;
            Component c = AttachNew(componentType);
            if (inScene && c is Behaviour) Engine.RefreshBehaviour((Behaviour)c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            Type t = Engine.FindType(className);
            return t == null ? null : AddComponent(t);
        }

        // Creates and attaches a component without lifecycle calls.
        internal Component AttachNew(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            if (destroyed) return null;
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(string type)
        {
            if (destroyed) return null;
            foreach (Component c in components)
            {
                if (c.destroyed) continue;
                Type t = c.GetType();
                if (t.Name == type || t.FullName == type) return c;
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            if (!destroyed)
                foreach (Component c in components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> list = new List<T>();
            if (!destroyed)
                foreach (Component c in components)
                    if (!c.destroyed && c is T) list.Add((T)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            if (destroyed) return null;
            foreach (GameObject g in SubTree())
            {
                if (!g.IsLiveActive()) continue;
                T c = g.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> list = new List<T>();
            if (destroyed) return list.ToArray();
            foreach (GameObject g in SubTree())
                if (includeInactive || g.IsLiveActive()) list.AddRange(g.GetComponents<T>());
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

        // Calls the named method (public or private) on every component of this object.
        public void SendMessage(string methodName) { Send(methodName, null, false); }
        public void SendMessage(string methodName, object value) { Send(methodName, value, true); }

        void Send(string methodName, object value, bool hasArg)
        {
            if (destroyed) return;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed) continue;
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName, hasArg ? 1 : 0);
                if (m == null && hasArg) m = Engine.FindMethod(c.GetType(), methodName, 0);
                if (m == null) continue;
                object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
                Engine.Call(c, m, args);
            }
        }

        // First live-active scene object with that name.
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.sceneObjects.ToArray())
                if (!g.destroyed && g.objName == name && g.IsLiveActive()) return g;
            return null;
        }
    }
}
