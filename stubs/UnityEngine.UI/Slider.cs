// Stand-in for the engine's UI Slider: a value kept between minValue and maxValue.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        float min = 0f;
        float max = 1f;
        float current = 0f;

        public float maxValue
        {
            get { return max; }
            set { max = value; current = Mathf.Clamp(current, min, max); }
        }

        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, min, max); }
        }
    }
}
