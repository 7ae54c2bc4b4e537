// Stand-in for the ClientServiceCommon library, which the game's path finder (NewAStar/AStar.cs)
// names in a using directive but calls nothing of: the stand-in only makes the namespace exist.
namespace ClientServiceCommon
{
    internal static class NamespaceMarker
    {
    }
}
