// Stand-in for the Jalvetix sign-in SDK (Jalvetix, Jalvetix.Json, JalvetixForUnity): the game names
// its namespaces; nothing in them is called.
namespace Jalvetix
{
    internal static class NamespaceHolder
    {
    }
}

namespace Jalvetix.Json
{
    internal static class NamespaceHolder
    {
    }
}

namespace JalvetixForUnity
{
    internal static class NamespaceHolder
    {
    }
}
