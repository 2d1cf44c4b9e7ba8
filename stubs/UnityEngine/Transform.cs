// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy (parent, children, find
// by name) and position, rotation and scale, local and world.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return parentT; } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentT) return;
            Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            parentT = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = p; rotation = r;
                Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
                localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive) Engine.ActivationChanged(gameObject, nowActive);
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Transform root
        {
            get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; }
        }

        public Transform GetChild(int index) { return children[index]; }

        /** The child with that name (active or not). */
        public Transform Find(string n)
        {
            foreach (Transform c in children) if (c.name == n) return c;
            return null;
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value.Normalized(); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return parentT != null ? parentT.TransformPoint(localPos) : localPos; }
            set { localPos = parentT != null ? parentT.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parentT != null ? parentT.rotation * localRot : localRot; }
            set { localRot = (parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value).Normalized(); }
        }

        public Vector3 eulerAngles
        {
            set { rotation = Quaternion.Euler(value); }
        }

        internal Vector3 lossyScale
        {
            get { return parentT != null ? Vector3.Scale(parentT.lossyScale, localScl) : localScl; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 w = localRot * Vector3.Scale(localScl, p) + localPos;
            return parentT != null ? parentT.TransformPoint(w) : w;
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            Vector3 q = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(q.x, localScl.x), Div(q.y, localScl.y), Div(q.z, localScl.z));
        }

        internal Vector3 TransformDirection(Vector3 d) { return rotation * d; }
    }

    /** Every object's transform is one of these here (no layout). */
    public sealed class RectTransform : Transform { }
}
