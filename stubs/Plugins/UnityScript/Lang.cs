// Stand-in for the UnityScript runtime's UnityScript.Lang namespace, which scripts compiled from
// UnityScript import; the scripts here call none of its members.
namespace UnityScript.Lang
{
    public static class Extensions
    {
    }
}
