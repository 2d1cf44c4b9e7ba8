// Stand-in for the engine's UI Toggle: its on/off state and the graphic (checkmark) it shows.
namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public Graphic graphic;

        public bool isOn = true;
    }
}
