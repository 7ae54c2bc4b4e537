// Stand-in for the WebDX CLI library: the game names the namespace; nothing in it is called.
namespace WebDXCLILib
{
    internal static class NamespaceHolder
    {
    }
}
