// Stand-in for the GUIAnimator plug-in's namespace GUIAnimatorNS: ObjectsInGame imports it but uses
// none of its types; this internal type only makes the namespace exist.
namespace GUIAnimatorNS
{
    internal static class NamespaceHolder
    {
    }
}
