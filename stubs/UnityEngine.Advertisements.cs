// Stand-in for the engine's advertisements module (namespace UnityEngine.Advertisements): ExtraTime
// and TeamsRewardedVideo import the namespace but use none of its types; this internal type only
// makes the namespace exist.
namespace UnityEngine.Advertisements
{
    internal static class NamespaceHolder
    {
    }
}
