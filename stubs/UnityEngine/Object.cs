// Stand-in for Unity's engine (UnityEngine.Object) for this project: base of every engine object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string objName = "";

        // A component's name is its game object's name, as in Unity.
        public string name
        {
            get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.objName : objName; }
            set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.objName = value; else objName = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Unity treats a destroyed object as null.
        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            Object o = other as Object;
            return (object)o != null && this == o;
        }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        // Copy of a GameObject (with its tree) or of a Component (returns the copy's component).
        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null);
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target) { }

        // First component of that type on a live-active scene object.
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.sceneObjects.ToArray())
            {
                if (go.destroyed || !go.IsLiveActive()) continue;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.sceneObjects.ToArray())
            {
                if (go.destroyed || !go.IsLiveActive()) continue;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
