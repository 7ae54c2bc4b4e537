// Stand-in for HOTween (Holoville.HOTween): the game names the namespace; nothing in it is called.
namespace Holoville.HOTween
{
    internal static class NamespaceHolder
    {
    }
}
