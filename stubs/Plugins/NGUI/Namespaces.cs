// Stand-in for NGUI namespaces the game names but calls nothing from (NGUI.Meshing, NGUI.GameUI.NHelper).
namespace NGUI.Meshing
{
    internal static class NamespaceHolder
    {
    }
}

namespace NGUI.GameUI.NHelper
{
    internal static class NamespaceHolder
    {
    }
}
