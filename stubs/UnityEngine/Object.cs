// Stand-in for the Unity engine's Object: the base of objects, components and assets, with the
// engine's null test for destroyed objects, Destroy, DontDestroyOnLoad and the find by type.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;

        internal bool destroyed;      // gone: compares equal to null
        internal string objectName;
        internal readonly int instanceId = ++nextId;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return ReferenceEquals(this, other) && !destroyed;
        }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

        /** Destroys the object at the end of the frame. */
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj);
        }

        /** Keeps the object's root across scene loads. */
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component c) go = c.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        /** The first live component of type T on an active object. */
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindActiveOfType(type)) return o;
            return null;
        }
    }
}
