// Stand-in for the engine's UI Button: onClick listeners and the interactable flag (the host's
// `click` invokes onClick).
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();

        public bool interactable = true;
    }
}
