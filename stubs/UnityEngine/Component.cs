// Stand-in for Unity's engine (Component, Behaviour, MonoBehaviour) for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return (object)go == null ? null : go.tr; } }

        // Unity 3: a component's active is its game object's.
        public bool active
        {
            get { return (object)go != null && go.active; }
            set { if ((object)go != null) go.active = value; }
        }

        /// <summary>
        /// On a destroyed component these return null or an empty array, where Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public Component GetComponent(Type type) { return destroyed || (object)go == null ? null : go.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return destroyed || (object)go == null ? null : go.GetComponent<T>(); }
        public Component GetComponent(string type) { return destroyed || (object)go == null ? null : go.GetComponent(type); }
        public T[] GetComponents<T>() where T : Component { return destroyed || (object)go == null ? new T[0] : go.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return destroyed || (object)go == null ? new Component[0] : go.GetComponents(type); }
        public T GetComponentInChildren<T>() where T : Component { return destroyed || (object)go == null ? null : go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return destroyed || (object)go == null ? new T[0] : go.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

        public void SendMessage(string methodName) { if ((object)go != null) go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { if ((object)go != null) go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awoken, alive, started, startQueued;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if ((object)go != null && go.inScene) Engine.RefreshBehaviour(this);
            }
        }
    }

    // Coroutines stop when the object is deactivated or destroyed (as in Unity); Invoke timers
    // stop only on destroy.
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, timeLeft = time, frame = Time.frameCount });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            System.Reflection.MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Console.Error.WriteLine("[Engine] Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == (object)this && c.methodName == methodName) c.done = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
