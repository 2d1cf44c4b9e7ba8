// Stand-in for the Unity engine's Component and Behaviour: what a component reaches through its
// object (transform, tag, the other components) and the enabled switch.

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            // Any string is accepted as a tag here, unlike Unity, which rejects a tag that is not
            // defined in the project.
            set { go.tag = value; }
        }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public bool TryGetComponent<T>(out T component) { component = go.GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                Engine.EnabledChanged(this, value);
            }
        }
    }
}
