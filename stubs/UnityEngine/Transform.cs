// Stand-in for Unity's engine (UnityEngine.Transform) for this project: hierarchy and a stored position.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal List<Transform> children = new List<Transform>();

        // World position, a plain stored value (children do not follow their parent).
        public Vector3 position;
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return parentTr; }
            set
            {
                if ((object)value == (object)parentTr || destroyed) return;
                for (Transform t = value; (object)t != null; t = t.parentTr)
                    if ((object)t == (object)this) return;       // would make a loop
                if ((object)parentTr != null) parentTr.children.Remove(this);
                parentTr = value;
                if ((object)value != null) value.children.Add(this);
                if (go.inScene) Engine.RefreshTree(go);
            }
        }

        public Transform root
        {
            get { Transform t = this; while ((object)t.parentTr != null) t = t.parentTr; return t; }
        }



        // Path of child names separated by '/'; null when a part is missing.
        public Transform Find(string name)
        {
            if (destroyed || name == null) return null;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                    if (!c.destroyed && c.go.objName == part) { next = c; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }


        /// <summary>
        /// Unity rotates about the object's local axes, but this stub just adds the angles to
        /// eulerAngles.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles = new Vector3(eulerAngles.x + xAngle, eulerAngles.y + yAngle, eulerAngles.z + zAngle);
        }

        /// <summary>
        /// Unity moves along the object's rotated local axes by default, but this stub adds the
        /// offset as is to position and localPosition.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            Vector3 d = new Vector3(x, y, z);
            position += d;
            localPosition += d;
        }

        public void Translate(Vector3 translation) { Translate(translation.x, translation.y, translation.z); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
