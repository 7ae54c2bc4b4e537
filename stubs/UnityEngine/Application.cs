// Stand-in for the Unity engine's UnityEngine.Application: the player's settings and paths.
namespace UnityEngine
{
    public static class Application
    {
        /// <summary>-1 is the platform's default rate, as in the engine.</summary>
        public static int targetFrameRate = -1;
    }
}
