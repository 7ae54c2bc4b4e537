// Stand-in for the TBoard SDK (TBoard, TBoardAPI): the game names its namespaces; nothing in them
// is called.
namespace TBoard
{
    internal static class NamespaceHolder
    {
    }
}

namespace TBoardAPI
{
    internal static class NamespaceHolder
    {
    }
}
