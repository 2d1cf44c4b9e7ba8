// Stand-in for the engine's Canvas and CanvasGroup (namespace UnityEngine, as in the engine).
// A CanvasGroup keeps its alpha (0..1), interactable and blocksRaycasts.
namespace UnityEngine
{
    public class Canvas : MonoBehaviour
    {
    }

    public class CanvasGroup : MonoBehaviour
    {
        float a = 1f;

        public float alpha
        {
            get { return a; }
            set { a = Mathf.Clamp01(value); }
        }

        public bool interactable = true;

        public bool blocksRaycasts = true;
    }
}
