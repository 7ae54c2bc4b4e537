// Stand-in for DOTween (DG.Tweening): the game names the namespace; nothing in it is called.
namespace DG.Tweening
{
    internal static class NamespaceHolder
    {
    }
}
