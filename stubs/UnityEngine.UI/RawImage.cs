// Stand-in for the engine's UI RawImage (a texture drawn on the UI); the game only looks it up.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
    }
}
