// Stand-in for Unity's UnityEngine.UI namespace (engine not available here): the game only names the namespace in usings.
namespace UnityEngine.UI
{
    internal static class NamespaceMarker { }
}
