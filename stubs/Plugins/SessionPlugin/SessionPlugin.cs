// Stand-in for the session plug-in: the game names the namespace; nothing in it is called.
namespace SessionPlugin
{
    internal static class NamespaceHolder
    {
    }
}
