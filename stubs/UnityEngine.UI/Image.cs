// Stand-in for the engine's UI Image: keeps its sprite, colour and fill amount (0..1, as the
// engine clamps it).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;

        float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }
}
