// Stand-in for Vectrosity (not available here): the game only has `using Vectrosity;`, so only the namespace exists.
namespace Vectrosity
{
    internal static class NamespaceMarker { }
}
