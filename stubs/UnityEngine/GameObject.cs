// Stand-in for the Unity engine's GameObject: name, tag, layer, active state, components, finds by
// tag, SendMessage (private methods too).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        internal bool activeSelfValue = true;
        Transform trf;
        string tagValue = "Untagged";

        public GameObject(string name)
        {
            objectName = name;
            // Every object's transform is a RectTransform here, so UI lookups of RectTransform work
            // on the objects the host builds.
            trf = new RectTransform();
            trf.go = this;
            components.Add(trf);
            Engine.Register(this);
        }

        public Transform transform { get { return trf; } }
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return tagValue; }
            set { tagValue = value; }
        }

        public int layer { get; set; }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = trf; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfValue) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActivationChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject go in Engine.Hierarchy(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                T t = go.GetComponent<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Engine.Hierarchy(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                list.AddRange(go.GetComponents<T>());
            }
            return list.ToArray();
        }

        /** Calls the named method (public or not) on every component of this object that has it. */
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !c.destroyed && Engine.CallMessage(mb, methodName))
                    received = true;
            }
            // A missing receiver is only logged as an ordinary line here, while Unity reports it
            // as an error.
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// A tag that no active object carries gives null here whether or not it is defined, while
        /// Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.tagValue == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.tagValue == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
