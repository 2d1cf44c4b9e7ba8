// Stand-in for the engine's UI Graphic: the base of the drawn UI elements (Text, Image, RawImage);
// it only keeps its tint colour, nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
