// Stand-in for the UnityEngine.UI namespace, which the game imports without using any of its types.
namespace UnityEngine.UI
{
    internal static class Imported { }
}
