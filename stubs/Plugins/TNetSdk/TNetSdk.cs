// Stand-in for the TNet SDK: the game names the namespace; nothing in it is called.
namespace TNetSdk
{
    internal static class NamespaceHolder
    {
    }
}
