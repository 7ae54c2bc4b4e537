// Stand-in for the ArabicSupport plug-in's namespace, which the game imports; it calls none of its members.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
    }
}
