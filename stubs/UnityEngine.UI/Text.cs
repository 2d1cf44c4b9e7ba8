// Stand-in for the engine's UI Text label: keeps the string it shows (the host's `show` prints the
// active ones) and its colour.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
