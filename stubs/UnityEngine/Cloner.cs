// Stand-in for Unity's engine (object copying behind Object.Instantiate) for this project.
// Copies a GameObject tree: serialized fields (public, or [SerializeField]) are copied, and references
// to objects inside the copied tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent)
        {
            if ((object)original == null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject;
            Component srcComp = original as Component;
            if ((object)srcRoot == null && (object)srcComp != null) srcRoot = srcComp.go;
            // Only GameObjects and Components can be copied here, while Unity also instantiates
            // other Objects such as ScriptableObjects.
            if ((object)srcRoot == null) throw new ArgumentException("Cannot instantiate " + original.GetType().Name);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(srcRoot, map);
            copy.objName = srcRoot.objName + "(Clone)";
            if ((object)parent != null && !parent.destroyed)
            {
                copy.tr.parentTr = parent;
                parent.children.Add(copy.tr);
            }
            // Join the scene, then run Awake/OnEnable on its live-active parts.
            foreach (GameObject g in copy.SubTree())
            {
                g.inScene = true;
                Engine.sceneObjects.Add(g);
            }
            Engine.RefreshTree(copy);
            if ((object)srcComp != null) return (Object)map[srcComp];
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyObjects(src, null, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs)
                CopyFields(p.Key, p.Value, map);
            return root;
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.objName, false);
            dst.activeSelf = src.activeSelf;
            map[src] = dst;
            map[src.tr] = dst.tr;
            pairs.Add(new KeyValuePair<Component, Component>(src.tr, dst.tr));
            if ((object)parent != null)
            {
                dst.tr.parentTr = parent;
                parent.children.Add(dst.tr);
            }
            foreach (Component c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                Component n = dst.AttachNew(c.GetType());
                Behaviour sb = c as Behaviour;
                if ((object)sb != null) ((Behaviour)n).isEnabled = sb.isEnabled;
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.tr.children)
                if (!child.destroyed) CopyObjects(child.go, dst.tr, map, pairs);
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map));
        }

        static object CopyValue(object v, Type type, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : v;
            }
            // A struct is returned whole, so Object references inside it keep pointing at the
            // original tree, whereas Unity remaps references held in serializable structs.
            if (v is string || type.IsValueType || v is Delegate) return v;
            object done;
            if (map.TryGetValue(v, out done)) return done;
            Array arr = v as Array;
            if (arr != null)
            {
                Type et = arr.GetType().GetElementType();
                Array n = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) n.SetValue(CopyValue(arr.GetValue(i), et, map), i);
                return n;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                IList n = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v) n.Add(CopyValue(e, et, map));
                return n;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !vt.IsAbstract && vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object n = Activator.CreateInstance(vt, true);
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            // The clone shares the original's object here, while Unity does not copy such a field
            // at all, so its clone keeps the value its own field initializer gives.
            return v;   // not something Unity serializes: shared
        }

        // Fields Unity serializes: public (not readonly, not [NonSerialized]) or [SerializeField].
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) list.Add(f);
            return list;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }
    }
}
