// Stand-in for DOTween (not available here): the game only has `using DG.Tweening;`, so only the namespace exists.
namespace DG.Tweening
{
    internal static class NamespaceMarker { }
}
