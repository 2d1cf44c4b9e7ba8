// Stand-in for the Unity engine's renderers, ParticleSystem and TextMesh: placeholders that keep
// their values; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats;

        public Material material
        {
            get { return materials[0]; }
            set { materials[0] = value; }
        }

        public Material[] materials
        {
            get { if (mats == null) mats = new[] { new Material { name = "Default-Material" } }; return mats; }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        /** Settings reached through ParticleSystem.main; they change the system itself. */
        public struct MainModule
        {
            internal ParticleSystem ps;
            public bool loop { get { return ps.loopValue; } set { ps.loopValue = value; } }
        }

        internal bool loopValue = true;
        bool playing;

        public MainModule main { get { return new MainModule { ps = this }; } }

        public void Play() { playing = true; }
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
    }
}
