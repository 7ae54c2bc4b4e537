// Stand-in for the HIVE SDK's HIVE namespace, which the game imports; it calls none of its members.
namespace HIVE
{
    public static class AuthV4
    {
    }
}
