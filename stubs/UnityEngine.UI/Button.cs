// Stand-in for the engine's UI Button: onClick listeners and the interactable flag (the host's
// `click` invokes onClick).
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEngine.Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public bool interactable = true;
    }
}
