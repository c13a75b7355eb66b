// Stand-in for Unity's engine (yield instructions, attributes, audio, camera, light probes, Android
// bridge) for this project. Nothing is played or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A running coroutine (stepped by Engine.Frame).
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float waitLeft;
        internal int lastFrame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public void Play() { }
        public void Stop() { }
    }

    public class Camera : Behaviour { }

    public sealed class LightProbes : Object { }

    public sealed class LightmapSettings
    {
        public static LightProbes lightProbes;
        static LightmapSettings() { lightProbes = null; }   // explicit: default-valued initializers are not emitted, and a harness resets state by re-running type initializers
    }

    public class AndroidJavaObject : IDisposable
    {
        protected string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        // Calls the public static method of that name and argument count on a stand-in type whose
        // full name is the Java class name (e.g. kr.co.solvilor.gcm.GCMBridge); otherwise prints the call.
        public void CallStatic(string methodName, params object[] args)
        {
            if (args == null) args = new object[0];
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(className, false);
                if (t == null) continue;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    if (m.Name != methodName || m.GetParameters().Length != args.Length) continue;
                    try { m.Invoke(null, args); }
                    catch (TargetInvocationException e) { throw e.InnerException ?? e; }
                    return;
                }
            }
            Console.WriteLine("[AndroidJavaClass] " + className + "." + methodName);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
