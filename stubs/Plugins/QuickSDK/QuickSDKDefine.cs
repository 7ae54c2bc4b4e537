// Stand-in for QuickSDK's definitions: the game names the namespace; nothing in it is called.
namespace QuickSDKDefine
{
    internal static class NamespaceHolder
    {
    }
}
