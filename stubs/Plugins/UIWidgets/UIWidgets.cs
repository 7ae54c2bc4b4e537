// Stand-in for the UIWidgets asset: the game names the namespace; nothing in it is called.
namespace UIWidgets
{
    internal static class NamespaceHolder
    {
    }
}
