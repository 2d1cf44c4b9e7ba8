// Stand-in for the Unity engine's Camera (orthographic, looking along +z: world x,y map to screen
// x,y) and LayerMask.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        /** The active, enabled camera on an object tagged MainCamera. */
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindActiveOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float half = Screen.height / 2f;
            return new Vector3((p.x - c.x) / orthographicSize * half + Screen.width / 2f,
                               (p.y - c.y) / orthographicSize * half + half,
                               p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            float half = Screen.height / 2f;
            return new Vector3(c.x + (s.x - Screen.width / 2f) / half * orthographicSize,
                               c.y + (s.y - half) / half * orthographicSize,
                               c.z + s.z);
        }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /** Layers are numbered from their names: the engine's built-in ones, then each new name gets the next free number from 8. */
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            while (names.Count < 8) names.Add("");
            names.Add(layerName);
            return names.Count - 1;
        }
    }
}
