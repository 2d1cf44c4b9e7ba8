// Stand-in for the Unity engine's assets: Sprite, Texture, Texture2D, AudioClip, Material,
// TextAsset and ScriptableObject. Art is blank: an asset is only its name and the values set on it.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;

        public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
    }

    /** A text asset: Resources.Load<TextAsset>(path) reads the text of Resources/<path>.json. */
    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }

    public class ScriptableObject : Object { }
}
