// Stand-in for 2D Toolkit's tile map namespace: the game names it; nothing in it is called.
namespace tk2dRuntime.TileMap
{
    internal static class NamespaceHolder
    {
    }
}
